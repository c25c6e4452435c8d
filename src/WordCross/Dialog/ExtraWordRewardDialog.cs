using UnityEngine.UI;
using WordCross.Common;
using WordCross.Controller;
using WordCross.Model;

namespace WordCross.Dialog
{
    /// <summary>
    /// Opens when the bonus words reach the limit: collect pays HIDE_REWARD_GOLD, collect after a
    /// rewarded ad pays double; the coins then fly from the extra-word button to the coin view.
    /// </summary>
    public class ExtraWordRewardDialog : Dialog
    {
        public Text coinText;
        public Text coinWithAdsText;

        bool collected;

        protected override void Start()
        {
            base.Start();
            coinText.text = "×" + Constants.HIDE_REWARD_GOLD;
            coinWithAdsText.text = "×" + Constants.HIDE_REWARD_GOLD * 2;
        }

        public void OnClickCollect()
        {
            Collect(false);
        }

        public void OnClickCollectWithAds()
        {
            AdMobController.instance.ShowAd(() => {
                Collect(true);
            }, () => {
                AlertController.instance.Show(AlertController.instance.AdMobDisableAlert);
            });
        }

        void Collect(bool ad)
        {
            if (collected)
            {
                return;
            }
            collected = true;

            int gold = PlayerManager.GetInstance().GetPlayer().Gold;
            if (MissionManager.GetInstance().CollectExtraWordReward(ad))
            {
                MainController main = MainController.instance;
                main.extraWordButton.RewardExtraWord(main.currency, main.currency.coinTransform, PlayerManager.GetInstance().GetPlayer().Gold - gold);
            }
            Close();
        }
    }
}
