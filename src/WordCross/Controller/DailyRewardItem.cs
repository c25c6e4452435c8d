/*
 * Renders one day's tile in the daily reward list. SetReward fills up to two icon slots from the
 * day's reward items, instantiating icon prefabs held by the DailyRewardPanel singleton, so that
 * panel must have awoken first. AddDrawRewardListener binds the claim button's action.
 * DailyRewardPanel creates these tiles and calls both methods on them.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Entity;
using WordCross.Model;

namespace WordCross.Controller {
    public class DailyRewardItem : MonoBehaviour {

        public Transform icon1;
        public Transform icon2;
        public Text count1;
        public Text count2;
        public Text dayText;

        public Button draw;
        public Image back;
        public Sprite dailyRewardThemeSprite;


        private int _Day;
        private DailyRewardDay _DailyRewardDay;

        /// <summary>
        /// The day is zero-based and the label shows day + 1, so day 0 displays "1".
        /// </summary>
        public void SetReward(int day, DailyRewardDay dailyRewardDay) {
            _Day = day;
            _DailyRewardDay = dailyRewardDay;

            dayText.text = (day + 1) + string.Empty;


            // Index counts reward items placed so far; every slot and the background start hidden
            // and are shown only for items that fill them.
            int index = 0;
            icon1.gameObject.SetActive(false);
            icon2.gameObject.SetActive(false);
            count1.gameObject.SetActive(false);
            count2.gameObject.SetActive(false);
            back.gameObject.SetActive(false);
            foreach (RewardItem rewardItem in _DailyRewardDay.items) {
                
                Transform parent = null;
                Text text = null;
                if (index == 0) {
                    parent = icon1;
                    text = count1;
                }
                else if (index == 1) {
                    parent = icon2;
                    text = count2;
                }
                else { continue; }

                // A SKIN item occupies a slot index but leaves that slot's icon and text hidden,
                // showing the themed background instead.
                if (rewardItem.type != RewardType.SKIN) {
                    parent.gameObject.SetActive(true);
                    text.gameObject.SetActive(true);
                }

                int count = rewardItem.data;
                GameObject go = null;
                switch (rewardItem.type) {
                    case RewardType.COIN:
                        go = Instantiate(DailyRewardPanel.instance.coinPrefeb);
                        // Parenting with worldPositionStays false keeps the prefab's local layout
                        // inside the slot.
                        go.transform.SetParent(parent, false);
                        // Count rewards display as a multiplier, e.g. data 5 shows "×5".
                        text.text = "×"+count;
                        break;
                    case RewardType.HINT_FREE_COUNT:
                        go = Instantiate(DailyRewardPanel.instance.hintFreePrefeb);
                        go.transform.SetParent(parent, false);
                        text.text = "×" + count;
                        break;
                    case RewardType.DICT_FREE_COUNT:
                        go = Instantiate(DailyRewardPanel.instance.dictFreePrefeb);
                        go.transform.SetParent(parent, false);
                        text.text = "×" + count;
                        break;
                    case RewardType.LIGH_FREE_COUNT:
                        go = Instantiate(DailyRewardPanel.instance.lighFreePrefeb);
                        go.transform.SetParent(parent, false);
                        text.text = "×" + count;
                        break;
                    case RewardType.HINT_HALF_TIME:
                        go = Instantiate(DailyRewardPanel.instance.hintHalfPrefeb);
                        go.transform.SetParent(parent, false);
                        // Half-time rewards display data as minutes, e.g. 30 shows "30min".
                        text.text = "" + count+"min";
                        break;
                    case RewardType.DICT_HALF_TIME:
                        go = Instantiate(DailyRewardPanel.instance.dictHalfPrefeb);
                        go.transform.SetParent(parent, false);
                        text.text = "" + count + "min";
                        break;
                    case RewardType.LIGH_HALF_TIME:
                        go = Instantiate(DailyRewardPanel.instance.lighHalfPrefeb);
                        go.transform.SetParent(parent, false);
                        text.text = "" + count + "min";
                        break;
                    case RewardType.LIGH_UNLOCK:
                        // The unlock reward reuses the free-count prefab and shows the word
                        // "unlock" instead of a number.
                        go = Instantiate(DailyRewardPanel.instance.lighFreePrefeb);
                        go.transform.SetParent(parent, false);
                        text.text ="unlock";
                        break;
                    case RewardType.SKIN: {
                            back.gameObject.SetActive(true);
                            back.sprite = dailyRewardThemeSprite;
                            break;
                        }
                }

                index++;
            }
        }

        public void AddDrawRewardListener(UnityEngine.Events.UnityAction action) {
            // Clearing first ensures only the latest action fires on click.
            draw.onClick.RemoveAllListeners();
            draw.onClick.AddListener(action);

        }
    }
}
