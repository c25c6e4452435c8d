using DG.Tweening;
using WordCross.Controller;
using WordCross.Model;
using WordCross.Plugin;

namespace WordCross.Dialog
{
    /// <summary>
    /// Shows a star reward. The reward was granted when its cell opened (MissionManager), except
    /// COIN_AD, whose coins are granted here after a rewarded ad. Claim plays the reward animation
    /// and closes when it ends.
    /// </summary>
    public class SpinDialog : Dialog
    {
        public SpinItem spinItem;

        RewardItem reward;
        bool claimed;

        public void SetReward(RewardItem reward)
        {
            this.reward = reward;
            spinItem.SetReward(reward);
        }

        public void OnClickClaim()
        {
            if (claimed)
            {
                return;
            }
            if (reward.type != RewardType.COIN_AD)
            {
                Claim();
                return;
            }
            AdMobController.instance.ShowAd(() => {
                PlayerManager.GetInstance().RewardGold(reward.data, EventEarnSource.FREE_AD_REWARD, reward.data + string.Empty, false);
                Claim();
            }, () => {
                AlertController.instance.Show(AlertController.instance.AdMobDisableAlert);
            });
        }

        void Claim()
        {
            claimed = true;
            Sequence sequence = DOTween.Sequence();
            MainController.instance.AnimRewardForSpin(sequence, reward, spinItem);
            sequence.AppendCallback(Close);
            sequence.AppendCallback(MainController.instance.HandleMissionFinished);
        }
    }
}
