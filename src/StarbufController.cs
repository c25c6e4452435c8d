/*
 * Singleton that instantiates the reward view matching a reward's type under itself, passing the
 * amount along for the two coin reward types.
 */
using UnityEngine;
using DG.Tweening;
using Toybox;
using Toybox.Common;
using WordCross.Theme;

public class StarbufController : MonoBehaviour 
{
	public static StarbufController instance;
	public StarbufView[] starbufs;

	protected void Awake()
	{
		instance = this;
	}

	public void DrawStarbuf(WordCross.Model.RewardItem starbufReward)
	{
		// The RewardType value indexes the inspector array directly, so the array order must
		// follow the enum; an empty slot means that type shows nothing.
		var starbufView = starbufs[(int)starbufReward.type];
		if (starbufView == null)
		{
			return;
		}
		var view = Instantiate(starbufView);
		view.transform.SetParent(this.transform, false);
        if (starbufReward.type == WordCross.Model.RewardType.COIN || starbufReward.type == WordCross.Model.RewardType.COIN_AD)
        {
            (view as StarbufCoinView).SetCoin(starbufReward.data);
        }
	}
}
