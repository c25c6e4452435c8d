/*
 * Holds the player's saved economy and progress: gold, score, free item counts, timed half-price
 * buffs, bank, themes, guide records and daily-reward days. It publishes static events when these
 * change. Every read goes through GetPlayer, which fetches the PLAYER module entity from
 * StorageManager, so Reload must run once before any other member to set that reference and
 * subscribe to mission, storage and account events. Mutators edit the fetched entity and then call
 * the private Update, which stamps the last-update time, counts new login days and hands the
 * entity to storage; several also call Persist and log earn or spend amounts through
 * FirebaseEventPlugin. Reward dispatches a list of reward items to the matching grant method.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using Newtonsoft.Json;
using Fendelix.Commons;
using Toybox.Commons;
using UnityEngine;
using WordCross.Common;
using WordCross.Config;
using WordCross.Controller;
using WordCross.Entity;
using WordCross.Plugin;
using WordCross.Storage;
using WordCross.Theme;

namespace WordCross.Model
{
    public class PlayerManager : InitComponent
    {
        /// <summary>
        /// Delegate types for the static events below. Reward and deduct events take params arrays
        /// so one raise could carry several items, but every raise in this class passes a single
        /// item.
        /// </summary>
        public delegate void DeductEvent(params DeductItem[] deducts);
        public delegate void PlayerEvent(PlayerEntity player);
        public delegate void RewardEvent(params RewardItem[] rewards);

        public static PlayerEvent OnReloadPlayerEvent = null;
        public static RewardEvent OnRewardEvent;
        public static DeductEvent OnDeductEvent;
        public static Action OnRemoveAdsEvent;
        public static Action OnMissionItemRefreshEvent;

        /// <summary>
        /// Created lazily; the constructor is private, so GetInstance is the only way to obtain it.
        /// </summary>
        private static PlayerManager instance = null;
        private StorageManager storage;
        private bool isInit;


        private PlayerManager()
        {
        }

        /// <summary>
        /// Creates the instance on first call. It cannot serve player data until Reload has run,
        /// because GetPlayer reads the storage field that Reload assigns.
        /// </summary>
        public static PlayerManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PlayerManager();
            }
            return instance;
        }

        public bool Inited()
        {
            return isInit;
        }

        /// <summary>
        /// Setup that runs only once: isInit makes later calls return at once, so each handler is
        /// subscribed a single time and never doubled. Before the first call, storage is null and
        /// any member that calls GetPlayer dereferences it.
        /// </summary>
        public void Reload()
        {
            if (Inited())
            {
                return;
            }
            storage = StorageManager.GetInstance();

            //Mission Finish Event
            MissionManager.OnFinishMissionEvent += HandleOnFinishMissionEvent;

            //Player Related Storage Event
            StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
            StorageManager.OnStorageCreateEvent += HandleOnStorageCreateEvent;

            //Bind Event
            AccountManager.OnBindFirebaseUserEvent += HandleOnBindFirebaseUserEvent;

            isInit = true;
        }

        /// <summary>
        /// Runs when an account is bound to a Firebase user. It copies the name and both ids from
        /// the User onto the stored player and saves with immediate set.
        /// </summary>
        private void HandleOnBindFirebaseUserEvent(User user)
        {
            PlayerEntity player = GetPlayer();
            player.Nickname = user.name;
            player.firebaseId = user.firebaseId;
            player.facebookId = user.facebookId;
            Update(player, true);
        }

        /// <summary>
        /// One-time 200-gold grant. The flag is set on the entity before RewardGold runs, so the
        /// Update and Persist inside RewardGold store the flag together with the gold. A second
        /// call returns at the flag check.
        /// </summary>
        public void DrawFbFirstLoginReward()
        {
            PlayerEntity player = GetPlayer();
            if (player.IsDrawFbReward)
            {
                return;
            }
            player.IsDrawFbReward = true;
            RewardGold(200, EventEarnSource.FB_LOGIN, string.Empty);

        }

        /// <summary>
        /// Overload that always raises reward events.
        /// </summary>
        public void Reward(EventEarnSource source, string sourceParam, params RewardItem[] items)
        {
            this.Reward(source, sourceParam, true, items);
        }

        /// <summary>
        /// Handles items in array order, routing each by type; a type with no case is skipped. For
        /// the three HALF_TIME types, item.data is in minutes and is multiplied by 60, so 30
        /// becomes 1800 seconds. For SKIN, data is cast to ThemeType. doSendEvent only reaches the
        /// COIN branch, and the other branches ignore it.
        /// </summary>
        public void Reward(EventEarnSource source, string sourceParam, bool doSendEvent, params RewardItem[] items)
        {
            foreach (RewardItem item in items)
            {
                switch (item.type)
                {
                    case RewardType.COIN:
                        RewardGold(item.data, source, sourceParam, doSendEvent);
                        break;
                    case RewardType.HINT_FREE_COUNT:
                        DrawHint(item.data, source, sourceParam);
                        break;
                    case RewardType.LIGH_UNLOCK:
                        UnlockLigh();
                        break;
                    case RewardType.LIGH_HALF_TIME:
                        DrawLighBuff(item.data * 60, source, sourceParam);
                        break;
                    case RewardType.DICT_FREE_COUNT:
                        DrawDict(item.data, source, sourceParam);
                        break;
                    case RewardType.LIGH_FREE_COUNT:
                        DrawLigh(item.data, source, sourceParam);
                        break;
                    case RewardType.HINT_HALF_TIME:
                        DrawHintBuff(item.data * 60, source, sourceParam);
                        break;
                    case RewardType.DICT_HALF_TIME:
                        DrawDictBuff(item.data * 60, source, sourceParam);
                        break;
                    case RewardType.NO_ADS:
                        DrawNoAds();
                        break;
                    case RewardType.SKIN:
                        UnlockTheme((ThemeType)item.data);
                        break;
                    case RewardType.BANK:
                        DrawBank(item.data, source, sourceParam);
                        break;
                }
            }
        }

        /// <summary>
        /// One-time rating reward of 250 coins, guarded by the rate flag. The flag is set before
        /// the grant, so the saves made inside Reward already include it.
        /// </summary>
        public void Rate()
        {
            PlayerEntity player = GetPlayer();
            if (player.rate)
            {
                return;
            }

            player.rate = true;
            Reward(EventEarnSource.RATE, string.Empty, RewardItem.ValueOf(RewardType.COIN, 250));
            Update(player, true);
        }

        /// <summary>
        /// Adds purchased gold and saves with immediate set. It always raises OnRewardEvent when a
        /// handler exists, but unlike RewardGold it does not call Persist.
        /// </summary>
        public void HandleBuyCoin(int aGold, string purchaseId = null)
        {
            PlayerEntity entity = GetPlayer();
            entity.Gold += aGold;

            Update(entity, true);

            if (OnRewardEvent != null)
            {
                OnRewardEvent.Invoke(RewardItem.ValueOf(RewardType.COIN, aGold));
            }
        }

        /// <summary>
        /// Subscribed in Reload to MissionManager. It adds the finished mission's score to the
        /// running total, saves, and raises OnReloadPlayerEvent with the updated entity.
        /// </summary>
        public void HandleOnFinishMissionEvent(int missionId, int aScore)
        {
            PlayerEntity entity = GetPlayer();
            entity.Score += aScore;

            Update(entity);

            OnReloadPlayerEvent(entity);
        }

        /// <summary>
        /// Treats the player as new when AccountManager has no device id yet; a null or empty id
        /// returns true.
        /// </summary>
        public bool IsFirstTimeLogin()
        {
            string deviceId = AccountManager.GetDeviceId();

            return String.IsNullOrEmpty(deviceId);
        }

        /// <summary>
        /// Adds gold, saves, forces Persist, then raises OnRewardEvent unless doSendEvent is false.
        /// It returns the new balance, so 300 held plus 200 returns 500.
        /// </summary>
        public int RewardGold(int gold, EventEarnSource source, string param, bool doSendEvent = true)
        {
            PlayerEntity entity = GetPlayer();
            entity.Gold += gold;

            Update(entity);

            storage.Persist(true);

            if (doSendEvent && OnRewardEvent != null)
            {
                OnRewardEvent.Invoke(RewardItem.ValueOf(RewardType.COIN, gold));
            }

            return entity.Gold;
        }

        /// <summary>
        /// Turns on ad removal, saves immediately and raises OnRemoveAdsEvent.
        /// </summary>
        public void DrawNoAds()
        {
            PlayerEntity entity = GetPlayer();
            entity.NoAds = true;

            Update(entity, true);

            OnRemoveAdsEvent();
        }

        /// <summary>
        /// Clears the LighLocked flag that IsLighLocked reports, saves, and raises
        /// OnMissionItemRefreshEvent.
        /// </summary>
        public void UnlockLigh()
        {
            PlayerEntity entity = GetPlayer();
            entity.LighLocked = false;

            Update(entity);

            OnMissionItemRefreshEvent();
        }

        /// <summary>
        /// When the balance is below the amount, returns false and changes nothing. Otherwise it
        /// subtracts, saves, raises OnDeductEvent and persists. An equal balance succeeds and
        /// leaves 0.
        /// </summary>
        public bool DeductGold(int gold)
        {
            PlayerEntity entity = GetPlayer();
            if (entity.Gold < gold)
            {
                return false;
            }
            entity.Gold -= gold;

            Update(entity);

            OnDeductEvent(DeductItem.ValueOf(DeductType.COIN, gold));

            storage.Persist(true);
            return true;
        }

        /// <summary>
        /// Adds free dictionary uses and logs the earned count under the current mission index.
        /// </summary>
        public void DrawDict(int count, EventEarnSource source, string param)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            entity.Dict += count;

            Update(entity);

            OnMissionItemRefreshEvent();

            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_dict", count, source, param);
        }

        /// <summary>
        /// Extends the dictionary half-price window. DictBuffTime is an absolute expiry in seconds.
        /// An expired buff restarts at now + time; an active one is lengthened, so an expiry of
        /// now+600 plus 1800 becomes now+2400. The analytics call records an amount of 1, not the
        /// seconds.
        /// </summary>
        public void DrawDictBuff(int time, EventEarnSource source, string param,bool doSendEvent=true)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            if (entity.DictBuffTime < TimeUtil.CurrentTimeSeconds())
            {
                entity.DictBuffTime = TimeUtil.CurrentTimeSeconds() + time;
            }
            else
            {
                entity.DictBuffTime += time;
            }

            Update(entity);

            if (doSendEvent)
            {
                OnMissionItemRefreshEvent();
            }

            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_dict", 1, source, param);
        }

        /// <summary>
        /// Uses a free hint if any remain; otherwise it charges GetHintPrice in gold through
        /// DeductGold. The refresh event fires only on success. A failed purchase returns false,
        /// and DeductGold has left the balance unchanged.
        /// </summary>
        public bool DeductHint()
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            bool result = true;
            PlayerEntity entity = GetPlayer();

            if (entity.Hint > 0)
            {
                entity.Hint--;
                FirebaseEventPlugin.SpendVirtualCurrency(missionId, "hint_letter", 1, EventSpendSource.STAGE_FREE_LETTER, missionId);
            }
            else
            {
                int price = GetHintPrice();
                result = DeductGold(price);
                if (result) FirebaseEventPlugin.SpendVirtualCurrency(missionId, "coin", price, EventSpendSource.STAGE_LETTER, missionId);
            }

            if (result)
            {
                OnMissionItemRefreshEvent();
            }
            return result;
        }

        /// <summary>
        /// Read-only version of DeductDict's rule. Returns true if a free use remains or the gold
        /// covers the current price, which may be halved.
        /// </summary>
        public bool CheckDeductDict()
        {
            PlayerEntity entity = GetPlayer();

            if (entity.Dict > 0)
            {
                return true;
            }
            int price = GetDictPrice();
            if (entity.Gold >= price)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as DeductHint for the dictionary: free count first, then gold at
        /// GetDictPrice.
        /// </summary>
        public bool DeductDict()
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            bool result = true;
            PlayerEntity entity = GetPlayer();

            if (entity.Dict > 0)
            {
                entity.Dict--;
                FirebaseEventPlugin.SpendVirtualCurrency(missionId, "hint_dict", 1, EventSpendSource.STAGE_FREE_DICT, missionId);
            }
            else
            {
                int price = GetDictPrice();
                result = DeductGold(price);
                if (result) FirebaseEventPlugin.SpendVirtualCurrency(missionId, "coin", price, EventSpendSource.STAGE_DICT, missionId);
            }

            if (result)
            {
                OnMissionItemRefreshEvent();
            }
            return result;
        }

        public bool IsLighLocked()
        {
            PlayerEntity entity = GetPlayer();
            return entity.LighLocked;
        }

        /// <summary>
        /// Same pattern for the Ligh item: free count first, then gold at GetLighPrice, logged as
        /// hint_super.
        /// </summary>
        public bool DeductLigh()
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            bool result = true;
            PlayerEntity entity = GetPlayer();

            if (entity.Ligh > 0)
            {
                entity.Ligh--;
                FirebaseEventPlugin.SpendVirtualCurrency(missionId, "hint_super", 1, EventSpendSource.STAGE_FREE_SUPER, missionId);
            }
            else
            {
                int price = GetLighPrice();
                result = DeductGold(price);
                if (result) FirebaseEventPlugin.SpendVirtualCurrency(missionId, "coin", price, EventSpendSource.STAGE_SUPER, missionId);
            }

            if (result)
            {
                OnMissionItemRefreshEvent();
            }
            return result;
        }

        /// <summary>
        /// Adds count to the bank and clamps the result into 0..BANK_LIMIT_MAX, so a negative count
        /// can drain the bank but never below zero. With a maximum of 1000, 900 plus 300 stores
        /// 1000. Analytics still logs the unclamped count.
        /// </summary>
        public void DrawBank(int count, EventEarnSource source, string param)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            entity.Bank += count;
            entity.Bank = Mathf.Max(0, entity.Bank);
            entity.Bank = Mathf.Min(Constants.BANK_LIMIT_MAX, entity.Bank);

            Update(entity);

            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "bank", count, source, param);
        }

        public void DrawHint(int count, EventEarnSource source, string param)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            entity.Hint += count;

            Update(entity);

            OnMissionItemRefreshEvent();

            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_letter", count, source, param);
        }

        /// <summary>
        /// Same expiry-extension rule as DrawDictBuff for hints; here the analytics amount is the
        /// seconds added.
        /// </summary>
        public void DrawHintBuff(int time, EventEarnSource source, string param, bool doSendEvent = true)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            if (entity.HintBuffTime < TimeUtil.CurrentTimeSeconds())
            {
                entity.HintBuffTime = TimeUtil.CurrentTimeSeconds() + time;
            }
            else
            {
                entity.HintBuffTime += time;
            }

            Update(entity);

            if (doSendEvent)
            {
                OnMissionItemRefreshEvent();
            }
            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_letter", time, source, param);
        }

        public void DrawLigh(int count, EventEarnSource source, string param)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            entity.Ligh += count;

            Update(entity);

            OnMissionItemRefreshEvent();

            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_super", count, source, param);
        }

        /// <summary>
        /// Same expiry-extension rule for the Ligh buff, also logging the seconds added.
        /// </summary>
        public void DrawLighBuff(int time, EventEarnSource source, string param, bool doSendEvent = true)
        {
            var missionId = MissionManager.GetInstance().GetCurrMissionIndex();

            PlayerEntity entity = GetPlayer();
            if (entity.LighBuffTime < TimeUtil.CurrentTimeSeconds())
            {
                entity.LighBuffTime = TimeUtil.CurrentTimeSeconds() + time;
            }
            else
            {
                entity.LighBuffTime += time;
            }

            Update(entity);

            if (doSendEvent)
            {
                OnMissionItemRefreshEvent();
            }
            FirebaseEventPlugin.EarnVirtualCurrency(missionId, "hint_super", time, source, param);
        }

        /// <summary>
        /// Claims the next daily reward. The number of days already claimed is the index into the
        /// configured days, so the first claim takes rewardDays[0]. Returns null once every
        /// configured day is claimed. Items are granted with doSendEvent false, so coin grants
        /// raise no OnRewardEvent and the items are returned to the caller instead. The check for
        /// whether today was already claimed is done in HasDailyRewardForCurrDay.
        /// </summary>
        public RewardItem[] DrawDailyReward()
        {
            PlayerEntity entity = GetPlayer();

            var drawDayCount = entity.DailyRewardDays.Count;

            DailyRewardDay[] rewardDays = ConfigManager.GetInstance().DailyRewards.rewardDays;

            if (drawDayCount >= rewardDays.Length)
            {
                Logger.log(String.Format("已累计领取{0}天奖励，无法领取", drawDayCount));
                return null;
            }

            Reward(EventEarnSource.DAILY, drawDayCount + string.Empty, false, rewardDays[drawDayCount].items);

            //记录领取时间
            string dailyRewardTime = DateTime.Now.ToString("yyyyMMdd");
            // Records the local date as yyyyMMdd, the format HasDailyRewardForCurrDay compares
            // against.
            entity.DailyRewardDays.Add(dailyRewardTime);

            Update(entity);
            OnReloadPlayerEvent(entity);

            storage.Persist(true);

            return rewardDays[drawDayCount].items;
        }

        /// <summary>
        /// Base price from Constants, halved while the hint buff has not expired; the buff still
        /// counts in its expiry second. Integer division rounds down, so a price of 25 would become
        /// 12.
        /// </summary>
        public int GetHintPrice()
        {
            PlayerEntity entity = GetPlayer();
            int price = Constants.HINT_GOLD;
            if (entity.HintBuffTime >= TimeUtil.CurrentTimeSeconds())
            {
                price /= 2;
            }
            return price;
        }

        /// <summary>
        /// Same halving rule, using the Ligh buff expiry.
        /// </summary>
        public int GetLighPrice()
        {
            PlayerEntity entity = GetPlayer();
            int price = Constants.LIGH_GOLD;
            if (entity.LighBuffTime >= TimeUtil.CurrentTimeSeconds())
            {
                price /= 2;
            }
            return price;
        }

        /// <summary>
        /// Same halving rule, using the dictionary buff expiry.
        /// </summary>
        public int GetDictPrice()
        {
            PlayerEntity entity = GetPlayer();
            int price = Constants.DICT_GOLD;
            if (entity.DictBuffTime >= TimeUtil.CurrentTimeSeconds())
            {
                price /= 2;
            }
            return price;
        }

        /// <summary>
        /// Three bank stages: 0 below BANK_LIMIT_MIN, 1 from that minimum up to but not including
        /// BANK_LIMIT_MAX, and 2 at the maximum. The clamp in DrawBank keeps the bank from going
        /// past the maximum.
        /// </summary>
        public int GetBankState()
        {
            PlayerEntity entity = GetPlayer();
            if (entity.Bank < Constants.BANK_LIMIT_MIN)
            {
                return 0;
            }
            else if (entity.Bank < Constants.BANK_LIMIT_MAX)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// Cashes out the bank as a coin item worth Bank × times and sets the bank to 0; a bank of
        /// 400 with times 2 gives 800. The returned item is not granted here.
        /// </summary>
        public RewardItem DrawBank(int times)
        {
            PlayerEntity entity = GetPlayer();
            RewardItem item = RewardItem.ValueOf(RewardType.COIN, entity.Bank * times);
            entity.Bank = 0;
            return item;
        }

        /// <summary>
        /// Every player accessor goes through here and reads the PLAYER module from storage.
        /// </summary>
        public PlayerEntity GetPlayer()
        {
            return storage.Get<PlayerEntity>(Module.PLAYER);
        }

        public bool IsDrawFacebookReward()
        {
            var player = GetPlayer();
            return player.IsDrawFbReward;
        }

        /// <summary>
        /// Guide completion is stored as the enum's int value in guideRecords.
        /// </summary>
        public bool IsGuideFinished(GuideType type)
        {
            return GetPlayer().guideRecords.Contains((int)type);
        }

        public void MarkGuideFinished(GuideType type)
        {
            PlayerEntity entity = GetPlayer();
            entity.guideRecords.Add((int)type);
            Update(entity, true);
        }

        public bool IsThemeUnlock(ThemeType type)
        {
            return GetPlayer().Themes.Contains((int)type);
        }

        public void UnlockTheme(ThemeType type)
        {
            GetPlayer().Themes.Add((int)type);
        }

        public HashSet<int> GetThemeStates()
        {
            PlayerEntity entity = GetPlayer();
            return entity.Themes;
        }

        #region timer

        /// <summary>
        /// Local day (yyyyMMdd) on which the daily-reward prompt was last shown. It is held only in
        /// this instance and not written to storage.
        /// </summary>
        public string ShowDailyRewardLastDay
        {
            get;
            private set;
        }

        public void SetShowDailyRewardLastDay()
        {
            ShowDailyRewardLastDay = DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Returns false if the prompt was already shown today, if today is already in the claimed
        /// list, or if all configured days are claimed; these checks run in that order. Otherwise
        /// it returns true.
        /// </summary>
        public bool HasDailyRewardForCurrDay()
        {
            string currDay = DateTime.Now.ToString("yyyyMMdd");

            if (currDay.Equals(ShowDailyRewardLastDay))
            {
                return false;
            }

            PlayerEntity entity = GetPlayer();

            //领取列表包括当前时间
            if (entity.DailyRewardDays.Contains(currDay))
            {
                return false;
            }

            //已经领取完毕
            DailyRewardDay[] rewardDays = ConfigManager.GetInstance().DailyRewards.rewardDays;
            if (rewardDays.Length <= entity.DailyRewardDays.Count)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Server

        /// <summary>
        /// On a storage reload, asks StorageManager to reload the player module and passes a
        /// factory that builds a fresh anonymous player.
        /// </summary>
        private void HandleOnStorageReloadEvent(DataSet dataset)
        {
            storage.ReloadModuleData<PlayerEntity>(Module.PLAYER,

            delegate ()
            {
                //用户注销账户
                return CreateAnonymousAccount();
            });
        }

        /// <summary>
        /// On storage creation, passes the same anonymous-player factory to CreateModuleData.
        /// </summary>
        private void HandleOnStorageCreateEvent(DataSet dataset)
        {
            storage.CreateModuleData(

            delegate ()
            {
                //用户第一次进入游戏
                return CreateAnonymousAccount();
            });
        }

        /// <summary>
        /// Builds a player with Constants.INIT_GOLD and runs it through Update, so the last-update
        /// stamp and login-day count are set before the player is returned.
        /// </summary>
        private PlayerEntity CreateAnonymousAccount()
        {
            PlayerEntity player = PlayerEntity.ValueOf(Constants.INIT_GOLD);
            Update(player);
            return player;
        }

        /// <summary>
        /// Save step used by every mutator that saves. Lastupdate holds Unix seconds taken from UTC
        /// time. If it is older than now and its parsed date differs from today's date, LoginDays
        /// goes up by one. A last save yesterday followed by one today adds a day; the day is
        /// compared again on each save. immediate is passed straight to StorageManager.Update.
        /// </summary>
        private void Update(PlayerEntity player, bool immediate = false)
        {
            DateTime now = DateTime.UtcNow;
            long currTimeSeconds = (int)(now.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            if (player.Lastupdate < currTimeSeconds)
            {
                if (TimeUtil.ParseDateTime(player.Lastupdate).Date != now.Date)
                {
                    player.LoginDays++;
                }
                player.Lastupdate = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            }

            storage.Update(player, immediate);
        }

        #endregion
    }
}
