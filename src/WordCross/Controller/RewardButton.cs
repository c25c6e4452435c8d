using System;
using UnityEngine;
using DG.Tweening;

namespace WordCross.Controller
{
	/// <summary>
	/// A button rewards fly to: free-count and half-price icons, a skin, or the spin dialog's item.
	/// </summary>
	public class RewardButton : MonoBehaviour
	{
		public GameObject freePrefeb;
		public GameObject halfPrefeb;

		public Sequence AnimRewardFree(Vector3 src, Action callback)
		{
			return RewardAnimController.instance.Fly(freePrefeb, src, transform, callback);
		}

		public Sequence AnimRewardHalf(Vector3 src, Action callback)
		{
			return RewardAnimController.instance.Fly(halfPrefeb, src, transform, callback);
		}

		public Sequence AnimReward(GameObject prefeb, Vector3 src, Action callback)
		{
			return RewardAnimController.instance.Fly(prefeb, src, transform, callback);
		}

		public Sequence AnimForSpin(SpinItem item, Action callback)
		{
			return RewardAnimController.instance.Fly(item.gameObject, item.transform.position, transform, callback);
		}
	}
}
