using System;
using UnityEngine;
using DG.Tweening;
using WordCross.Model;

namespace WordCross.Controller
{
	/// <summary>
	/// Flies reward icons and coins over the game screen to where they are counted.
	/// </summary>
	public class RewardAnimController : MonoBehaviour
	{
		public static RewardAnimController instance;

		public GameObject coinPrefeb;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// After a reward lands: the item buttons and the coins show the player's counts.
		/// </summary>
		public void RewardComm()
		{
			if (PlayerManager.OnMissionItemRefreshEvent != null)
			{
				PlayerManager.OnMissionItemRefreshEvent();
			}
			MainController.instance.currency.RefreshView();
		}

		public Sequence RewardCoin(CurrencyView view, Transform des, int coin)
		{
			return Fly(coinPrefeb, transform.position, des, () => view.AnimRewardCoin(coin));
		}

		public Sequence RewardCoinForSpin(GameObject src, CurrencyView view, Transform des, int coin)
		{
			return Fly(coinPrefeb, src.transform.position, des, () => view.AnimRewardCoin(coin));
		}

		/// <summary>
		/// A copy of prefab, made now (the source may be gone when the sequence plays), shows when
		/// the sequence reaches it, moves from `from` to des in 0.6s, then goes and calls callback.
		/// </summary>
		public Sequence Fly(GameObject prefab, Vector3 from, Transform des, Action callback)
		{
			GameObject obj = Instantiate(prefab);
			obj.transform.SetParent(transform, false);
			obj.transform.position = from;
			obj.SetActive(false);

			float t = 0f;
			Sequence sequence = DOTween.Sequence();
			sequence.AppendCallback(() => obj.SetActive(true));
			sequence.Append(DOTween.To(() => t, x => {
				t = x;
				obj.transform.position = from + x * (des.position - from);
			}, 1f, 0.6f));
			sequence.AppendCallback(() => {
				Destroy(obj);
				if (callback != null)
				{
					callback();
				}
			});
			return sequence;
		}
	}
}
