/*
 * Builds the daily reward list each time the panel is enabled and destroys it on disable. Each
 * configured day gets a tile chosen by comparing its index with the number of claimed days.
 * Claimed days use the third prefab and future days the first. The current day uses the second
 * prefab with a claim button, or the first if today's date is already recorded. Claiming draws the
 * reward, swaps the tile for a claimed one in place, hides the menu and hands the items to
 * MainController. The static instance gives DailyRewardItem its icon prefabs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Config;
using WordCross.Entity;
using WordCross.Model;

namespace WordCross.Controller {
    public class DailyRewardPanel : MonoBehaviour {

        public DailyRewardItem dailyRewardItemPrefeb1;
        public DailyRewardItem dailyRewardItemPrefeb2;
        public DailyRewardItem dailyRewardItemPrefeb3;
        public GameObject coinPrefeb;
        public GameObject hintFreePrefeb;
        public GameObject dictFreePrefeb;
        public GameObject lighFreePrefeb;
        public GameObject hintHalfPrefeb;
        public GameObject dictHalfPrefeb;
        public GameObject lighHalfPrefeb;

        public RectTransform container;
        public static DailyRewardPanel instance;

        void Awake() {
            instance = this;
        }

        public void OnEnable() {

            PlayerEntity playerEntity = PlayerManager.GetInstance().GetPlayer();
            DailyRewardDay[] days = ConfigManager.GetInstance().DailyRewards.rewardDays;
            List<string> playerDays = playerEntity.DailyRewardDays;

            // For example, 3 recorded days mark days 0 to 2 as claimed, day 3 as current and day 4
            // onward as future.
            int claimedDays = playerDays.Count;

            // Today's date is matched against the stored entries with Contains, so they match only
            // if stored in this same yyyyMMdd format.
            string now = DateTime.Now.ToString("yyyyMMdd");
            for (int i = 0; i < days.Length; i++) {

                DailyRewardItem aDailyRewardItem = null;
                // The for-loop variable is shared across iterations, so this copy gives each claim
                // closure its own day index.
                int itemDay = i;
                if (claimedDays > itemDay) {
                    aDailyRewardItem = Instantiate(dailyRewardItemPrefeb3);
                }
                else if (claimedDays < itemDay) {
                    aDailyRewardItem = Instantiate(dailyRewardItemPrefeb1);
                }
                else {
                    if (playerDays.Contains(now)) {
                        aDailyRewardItem = Instantiate(dailyRewardItemPrefeb1);
                    }
                    else {
                        aDailyRewardItem = Instantiate(dailyRewardItemPrefeb2);
                        aDailyRewardItem.AddDrawRewardListener(delegate () {
                            RewardItem[] items = PlayerManager.GetInstance().DrawDailyReward();
                            ReplaceFinishItem(aDailyRewardItem, itemDay, days[itemDay]);

                            MenuController.instance.Hide();
                            MainController.instance.DailyReward(items);

                        });
                    }
                }

                
                aDailyRewardItem.transform.SetParent(container);
                // Each new tile is placed first, so the last day ends up at the top and day 0 at
                // the bottom.
                aDailyRewardItem.transform.SetAsFirstSibling();
                aDailyRewardItem.transform.localScale = Vector3.one;
                aDailyRewardItem.SetReward(itemDay, days[itemDay]);   
            }

            //set container position and move animation
            float containerHeight = GetComponentInChildren<ScrollRect>().transform.GetComponent<RectTransform>().rect.height;
            // Scroll target is 140 units per unclaimed day minus the visible height; e.g. 7 days,
            // 3 claimed, height 400 gives 140*4 - 400 = 160, animated from 0 over 2 seconds.
            float dy = 140 * (days.Length - claimedDays) - containerHeight;
            container.anchoredPosition = new Vector2(container.localPosition.x, 0);
            container.DOAnchorPosY(dy, 2f);

        }

        public void OnDisable() {
            // Destroying every tile lets the next OnEnable rebuild the list without duplicates.
            DailyRewardItem[] aDailyRewardItems = container.GetComponentsInChildren<DailyRewardItem>();
            foreach (DailyRewardItem item in aDailyRewardItems) {
                Destroy(item.gameObject);
            }
        }

        void ReplaceFinishItem(DailyRewardItem aDailyRewardItem,int day,DailyRewardDay dailyRewardDay) {
            // Destroy is deferred to the end of the frame, so the index read here stays valid and
            // the new tile takes the old tile's position.
            int index = aDailyRewardItem.transform.GetSiblingIndex();
            Destroy(aDailyRewardItem.gameObject);

            DailyRewardItem newDailyRewardItem = Instantiate(dailyRewardItemPrefeb3);
            newDailyRewardItem.transform.SetParent(container);
            newDailyRewardItem.transform.SetSiblingIndex(index);
            newDailyRewardItem.transform.localScale = Vector3.one;
            newDailyRewardItem.SetReward(day, dailyRewardDay);
        }


    }
}
