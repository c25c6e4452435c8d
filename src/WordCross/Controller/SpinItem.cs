using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Controller
{
    /// <summary>
    /// The reward shown in the spin dialog: its icon (sprites indexed by RewardType value) and
    /// count. MainController.AnimRewardForSpin flies this object to its button.
    /// </summary>
    public class SpinItem : MonoBehaviour
    {
        public Image icon;
        public Text count;
        public Sprite[] sprites;

        public void SetReward(RewardItem reward)
        {
            icon.sprite = sprites[(int)reward.type];
            count.text = "×" + reward.data;
        }
    }
}
