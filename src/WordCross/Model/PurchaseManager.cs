/*
 * Loads the purchase catalogue from the PurchaseConfig resource into a lookup table and into
 * promotion lists grouped by type, and turns catalogue entries into PurchaseItem offers. Reload
 * must run once before any other call, because it fetches the storage manager and subscribes to
 * its reload and create events, which supply a fresh PurchaseEntity. GeneratePurchaseWithPromotion
 * picks a level promotion, or else a login-day promotion, and records it with an expiry in the
 * stored PurchaseEntity before returning the offer. DrawReward grants a bought item's rewards and
 * records the purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toybox;
using Toybox.Commons;
using WordCross.Common;
using WordCross.Entity;
using WordCross.Plugin;
using WordCross.Storage;
using WordCross.Theme;
using UnityEngine;
namespace WordCross.Model
{
    public class PurchaseManager
    {
        //single
        private static PurchaseManager instance = null;
        /// <summary>
        /// Set at the end of Reload, so later calls return early and the storage handlers are not
        /// subscribed twice.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// Catalogue entries keyed by id, including the default level promotion; a later entry with
        /// a repeated id replaces the earlier one.
        /// </summary>
        private Dictionary<string, PurchaseConfigItem> purchases = new Dictionary<string, PurchaseConfigItem>();

        /// <summary>
        /// Entries of type FIRST, DAILY or LEVEL, kept in config order, so each search below takes
        /// the first entry whose promotion value matches.
        /// </summary>
        private List<PurchaseConfigItem> firstPromotions = new List<PurchaseConfigItem>();
        private List<PurchaseConfigItem> dailyPromotions = new List<PurchaseConfigItem>();
        private List<PurchaseConfigItem> levelPromotions = new List<PurchaseConfigItem>();
        /// <summary>
        /// Fallback level offer for levels past 200; its promotion value sets the interval between
        /// offers.
        /// </summary>
        private PurchaseConfigItem defaultLevelPromotion;

        private StorageManager storage;

        private PurchaseManager()
        {
        }

        public static PurchaseManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PurchaseManager();
            }
            return instance;
        }

        public string[] GetPurchaseIds()
        {
            return purchases.Keys.ToArray();
        }

        public void Reload()
        {
            if (isInit == true)
            {
                return;
            }
            storage = StorageManager.GetInstance();

            // These handlers are added only here, so the isInit guard keeps each storage event
            // from reaching them twice.
            StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
            StorageManager.OnStorageCreateEvent += HandleOnStorageCreateEvent;

            PurchaseConfig config = Resources.Load<PurchaseConfig>("PurchaseConfig");
            purchases.Clear();
            firstPromotions.Clear();
            dailyPromotions.Clear();
            levelPromotions.Clear();
            defaultLevelPromotion = config.defaultLevelPromotion;
            // Registered under its id so that lookups by id, such as rebuilding a stored
            // promotion, also find it.
            purchases[defaultLevelPromotion.id] = defaultLevelPromotion;

            foreach (var item in config.items)
            {
                purchases[item.id] = item;
                // Entries without a promotion, or of type EMPTY, can still be looked up by id but
                // are never offered as promotions.
                if (item.promotion != null)
                {
                    PromotionType type = item.promotion.type;
                    switch (type)
                    {
                        case PromotionType.EMPTY:
                            break;
                        case PromotionType.FIRST:
                            firstPromotions.Add(item);
                            break;
                        case PromotionType.DAILY:
                            dailyPromotions.Add(item);
                            break;
                        case PromotionType.LEVEL:
                            levelPromotions.Add(item);
                            break;
                    }
                }
            }
            isInit = true;
        }

        public PurchaseConfigItem GetPurchaseConfigItemById(string id)
        {
            // Uses the indexer, so an unknown id throws; CheckProductEnable and GetProductById use
            // GetValueOrDefault and handle a missing entry as null.
            return purchases[id];
        }

        public PurchaseItem GetCurrPromotionPurchaseItem()
        {
            // Rebuilds the stored entity's last promotion into an offer with its saved expiry. It
            // returns null when no promotion is stored or when the id is no longer in the
            // catalogue.
            PromotionItem promotionItem = GetPurchaseEntity().GetLastPromotionItem();
            if (promotionItem == null)
            {
                return null;
            }
            return ConvertPurchase(promotionItem.id, promotionItem.limittime);
        }

        public bool CheckProductEnable(string id)
        {
            PurchaseConfigItem item = purchases.GetValueOrDefault(id);
            if (item == null)
            {
                return false;
            }
            return true;
        }

        public PurchaseItem GeneratePurchaseWithPromotion(int mission)
        {
            // A level promotion takes precedence, and the login-day promotion is tried only when
            // no level promotion matches this mission.
            PurchaseConfigItem item = GenerateLevelPurchaseWithPromotion(mission);
            if (item == null)
            {
                item = GenerateLoginPurchaseWithPromotion();
            }
            if (item != null)
            {
                // The offer is returned only if the purchase entity accepts the promotion;
                // otherwise the caller gets null.
                bool enable = AddPromotion(item);
                if (enable == true)
                {
                    return ConvertPurchase(item);
                }
                return null;
            }
            return null;
        }

        private PurchaseConfigItem GenerateLevelPurchaseWithPromotion(int currMissionIndex)
        {
            PurchaseConfigItem item = null;
            // Mission indices start at zero while promotion values hold level numbers, so index 9
            // is matched against level 10.
            int levelOfMissionIndex = currMissionIndex + 1;
            foreach (PurchaseConfigItem candidate in levelPromotions)
            {
                if (candidate.promotion.val == levelOfMissionIndex)
                {
                    item = candidate;
                    break;
                }
            }
            // With no exact match, levels past 200 fall back to the default offer every val
            // levels. With val 10, levels 201, 211 and 221 qualify, because each leaves remainder
            // 1.
            if (item == null && levelOfMissionIndex > 200 && levelOfMissionIndex % defaultLevelPromotion.promotion.val == 1)
            {
                item = defaultLevelPromotion;
            }
            return item;
        }

        private PurchaseConfigItem GenerateLoginPurchaseWithPromotion()
        {
            PlayerEntity player = PlayerManager.GetInstance().GetPlayer();
            // Players in their first 14 login days draw from the first-time list, matched directly
            // by login day.
            bool isFirst = player.LoginDays <= 14;
            List<PurchaseConfigItem> promotions = null;

            int promotionDay = 0;
            if (isFirst)
            {
                promotionDay = player.LoginDays;
                promotions = firstPromotions;
            }
            else
            {
                // Masking with 15 keeps the low four bits, so the day cycles through 0 to 15:
                // LoginDays 20 gives 6, and LoginDays 31 gives 17 & 15 = 1.
                promotionDay = (player.LoginDays - 14) & 15;
                promotions = dailyPromotions;
            }
            PurchaseConfigItem item = null;
            foreach (PurchaseConfigItem candidate in promotions)
            {
                if (candidate.promotion.val == promotionDay)
                {
                    item = candidate;
                    break;
                }
            }
            return item;
        }

        private bool AddPromotion(PurchaseConfigItem purchaseConfigItem)
        {
            PurchaseEntity purchase = GetPurchaseEntity();
            // The expiry is an absolute time in seconds: the current time plus the promotion's
            // duration in sec.
            int limittime = (int)TimeUtil.CurrentTimeSeconds() + purchaseConfigItem.promotion.sec;
            bool enable = purchase.AddPromotion(purchaseConfigItem.id, purchaseConfigItem.promotion.type, limittime);
            if (enable == false)
            {
                return false;
            }
            // The entity is stored only when it accepted the promotion, so a refused promotion
            // leaves storage untouched.
            storage.Update(purchase, true);
            return true;
        }

        private void HandleOnStorageReloadEvent(DataSet dataset)
        {
            // Create is passed as the factory for a fresh PURCHASE entity.
            storage.ReloadModuleData(Module.PURCHASE, () =>
            {
                return Create();
            });

        }

        private void HandleOnStorageCreateEvent(DataSet dataset)
        {
            storage.CreateModuleData(() =>
            {
                return Create();
            });
        }

        private PurchaseEntity Create()
        {
            PurchaseEntity purchase = new PurchaseEntity();
            // The new entity is handed to storage before it is returned to the storage callback.
            storage.Update(purchase, false);
            return purchase;
        }

        private void HandleOnFinishMissionEvent()
        {

        }

        private PurchaseConfigItem GetProductById(string id)
        {
            return purchases.GetValueOrDefault(id);
        }

        public bool DrawReward(string id)
        {
            PurchaseItem purchaseItem = null;
            // The two bank ids draw from the player's bank, passing 1 or 3 to DrawBank. Every
            // other id must be a catalogue entry.
            if ("pig_01".Equals(id))
            {
                RewardItem rewardItem = PlayerManager.GetInstance().DrawBank(1);
                purchaseItem = new PurchaseItem(id, rewardItem);
            } else if ("pig_03".Equals(id))
            {
                RewardItem rewardItem = PlayerManager.GetInstance().DrawBank(3);
                purchaseItem = new PurchaseItem(id, rewardItem);
            }
            else
            {
                PurchaseConfigItem purchase = GetProductById(id);
                purchaseItem = ConvertPurchase(purchase);
            }
            // An id missing from the catalogue gives null here, so nothing is granted or recorded.
            if (purchaseItem == null)
            {
                return false;
            }
            PlayerManager.GetInstance().Reward(EventEarnSource.PURCHASE, id, purchaseItem.rewards);
            
            PurchaseEntity purchaseEntity = GetPurchaseEntity();
            // The purchase is recorded and stored only after its rewards have been granted.
            purchaseEntity.AddRecord(purchaseItem.id);
            storage.Update(purchaseEntity, true);
            
            return true;
        }

        public void Restore()
        {
            Debug.Log("Restore");
        }

        private PurchaseEntity GetPurchaseEntity()
        {
            // Valid only after Reload has assigned storage.
            return storage.Get<PurchaseEntity>(Module.PURCHASE);
        }

        public PurchaseItem ConvertPurchase(string purchaseId, int limittime)
        {
            PurchaseConfigItem purchaseConfigItem = purchases.GetValueOrDefault(purchaseId);
            if (purchaseConfigItem == null)
            {
                return null;
            }
            PurchaseItem purchaseItem = ConvertPurchase(purchaseConfigItem);
            // The caller's expiry is written over the freshly built offer, so a restored promotion
            // keeps its original deadline.
            purchaseItem.limittime = limittime;
            return purchaseItem;
        }

        private PurchaseItem ConvertPurchase(PurchaseConfigItem purchaseConfigItem)
        {
            if (purchaseConfigItem == null)
            {
                return null;
            }
            PlayerEntity player = PlayerManager.GetInstance().GetPlayer();

            PurchaseItem purchaseItem = new PurchaseItem(purchaseConfigItem);

            //合法验证
            foreach (var item in purchaseItem.rewards)
            {
                // A no-ads reward for a player who already has no ads becomes 10 free hints, so
                // the offer does not grant something already owned.
                if (item.type == RewardType.NO_ADS && player.NoAds == true)
                {
                    item.type = RewardType.HINT_FREE_COUNT;
                    item.data = 10;
                }
                // A skin whose theme id the player already owns is likewise swapped for 10 free
                // hints.
                if (item.type == RewardType.SKIN && player.Themes.Contains(item.data))
                {
                    item.type = RewardType.HINT_FREE_COUNT;
                    item.data = 10;
                }
            }
            return purchaseItem;
        }

        /// <summary>
        /// Maps a price ratio, times, to a template number from 1 to 4, with separate thresholds
        /// for each promotion type.
        /// </summary>
        public static int GetPromotionTemplate(PromotionType type,float times)
        {
            switch (type)
            {
                case PromotionType.FIRST:
                case PromotionType.DAILY:
                    // For FIRST and DAILY, times 1.2 gives 1, 1.8 gives 2, exactly 20 still gives
                    // 3, and 20.5 gives 4.
                    if (times< 1.5f)
                    {
                        return 1;
                    }
                    else if (times < 2)
                    {
                        return 2;
                    }
                    else if (times <= 20)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
                case PromotionType.LEVEL:
                    // LEVEL uses narrower bands: 1.8 gives 1, 2.2 gives 2, 2.7 gives 3, and 3 or
                    // more gives 4.
                    if (times < 2)
                    {
                        return 1;
                    }
                    else if (times < 2.5f)
                    {
                        return 2;
                    }
                    else if (times < 3)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
            }
            // Reached for EMPTY and for any type without a case above.
            return 0;
        }
    }
}
