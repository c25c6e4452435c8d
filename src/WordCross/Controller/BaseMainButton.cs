using UnityEngine;
using UnityEngine.UI;
using Toybox.Commons;
using WordCross.Model;

namespace WordCross.Controller
{
	/// <summary>
	/// Face of an item button (hint, dictionary, lightning): the free count when there is one, else
	/// the coin price; the half-price countdown while its buff runs; the lock while locked.
	/// </summary>
	public class BaseMainButton : MonoBehaviour
	{
		public Text countText;
		public Text priceText;
		public GameObject halfObject;
		public Text halfTimeText;
		public GameObject lockObject;

		long buffTime;

		public void Reload(int count, int price, long buffTime, bool locked)
		{
			this.buffTime = buffTime;
			lockObject.SetActive(locked);
			countText.gameObject.SetActive(!locked && count > 0);
			priceText.gameObject.SetActive(!locked && count <= 0);
			countText.text = count.ToString();
			priceText.text = price.ToString();
			halfObject.SetActive(!locked && buffTime >= TimeUtil.CurrentTimeSeconds());
			Update();
		}

		void Update()
		{
			if (!halfObject.activeSelf)
			{
				return;
			}
			long lefttime = buffTime - TimeUtil.CurrentTimeSeconds();
			if (lefttime >= 0)
			{
				halfTimeText.text = TimeUtil.ParseLefttimeWithSecond((int)lefttime);
			}
			else if (PlayerManager.OnMissionItemRefreshEvent != null)
			{
				// The half price is over: the buttons reload with the full price.
				PlayerManager.OnMissionItemRefreshEvent();
			}
		}
	}
}
