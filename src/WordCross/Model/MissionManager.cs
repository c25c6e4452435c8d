/*
 * Coordinates the level currently being played: a single shared instance holds the runtime Mission
 * and keeps it in step with the MISSION record in StorageManager. Reload must run first, because
 * it assigns storage and subscribes to the storage reload and create events; a reload clears the
 * runtime mission and a create seeds a record at the start index. LoadMission builds the Mission
 * from the config LevelModel and the saved record. The action methods (Hint, Ligh, Dict, Answer)
 * charge items through PlayerManager, call into Mission, grant any starbuf rewards and write
 * mission.ToEntity back to storage. HandleMissionFinished raises the finish event, advances the
 * stored index and clears the mission so the next LoadMission rebuilds it; most members
 * dereference mission with no null check, so a mission must be loaded before they are called.
 */
using System;
using System.Collections.Generic;
using Toybox.Common;
using UnityEngine;
using WordCross.Common;
using WordCross.Config;
using WordCross.Entity;
using WordCross.Plugin;
using WordCross.Storage;

namespace WordCross.Model
{
    public class MissionManager
    {
        public delegate void FinishMissionEvent(int missionId, int aScore);
        public static FinishMissionEvent OnFinishMissionEvent = null;


        //下面UI在刷新关卡额外词汇时会响应此事件
        public delegate void RefreshMissionEvent(Mission mission);
        /// <summary>
        /// Raised only by CollectExtraWordReward after the hidden-word counters change; it is
        /// null-checked there, so subscribing is optional.
        /// </summary>
        public static RefreshMissionEvent OnRefreshExtraWordEvent;


        #region Instance

        private static MissionManager instance;

        private MissionManager()
        { }

        /// <summary>
        /// Created on the first call and shared by every caller; the class's own methods also reach
        /// it through GetInstance, so they act on this same object.
        /// </summary>
        public static MissionManager GetInstance()
        {
            if (instance == null)
            {
                instance = new MissionManager();
            }
            return instance;
        }

        #endregion

        #region fileds

        //数据模块
        private StorageManager storage;

        //运行时的关卡模块
        private Mission mission;

        //是否初始化掉
        private bool isInit;

        #endregion

        #region public methods

        /// <summary>
        /// The isInit guard keeps the two storage handlers from being subscribed more than once;
        /// storage is assigned only here, so every method that touches storage depends on this
        /// having run.
        /// </summary>
        public void Reload()
        {
            if (isInit)
            {
                return;
            }
            storage = StorageManager.GetInstance();
            StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
            StorageManager.OnStorageCreateEvent += HandleOnStorageCreateEvent;
            isInit = true;
        }

        //加载存储
        private void HandleOnStorageReloadEvent(DataSet dataset)
        {
            //存储重新加载后，让内存里的Mission失效
            mission = null;
            // Passes CreateMissionEntity to storage as the way to build a MISSION record for this
            // module.
            this.storage.ReloadModuleData(
                    Module.MISSION,
                    () =>
                    {
                        return CreateMissionEntity();
                    }
                    );
        }

        //初次创建存储
        private void HandleOnStorageCreateEvent(DataSet dataset)
        {
            this.storage.CreateModuleData(
                    () =>
                    {
                        return CreateMissionEntity();
                    });
        }

        //生成一条新的MissionEntity记录
        private MissionEntity CreateMissionEntity()
        {
            // A new record starts at Constants.START_MISSION_INDEX.
            return MissionEntity.ValueOf(Constants.START_MISSION_INDEX);
        }

        public Mission GetMission()
        {
            return this.mission;
        }

        /// <summary>
        /// Returns null when no mission is loaded; otherwise the words not yet completed, in
        /// MissionWordInfos order, which may be an empty array.
        /// </summary>
        public string[] GetUncompleteWords()
        {
            List<string> list = new List<string>();
            Mission mission = GetMission();
            if (mission == null)
            {
                return null;
            }
            foreach (MissionWord word in mission.MissionWordInfos)
            {
                if(!word.Completed)
                {
                    list.Add(word.Word);
                }
            }
            return list.ToArray();
        }

        //关卡Storage对象
        public MissionEntity GetMissionEntity()
        {
            return this.storage.Get<MissionEntity>(Module.MISSION);
        }

        /// <summary>
        /// CurrMission is the furthest level reached; LoadMission(int) treats it as the highest
        /// index that may be played.
        /// </summary>
        public int GetCurrMissionIndex()
        {
            return this.storage.Get<MissionEntity>(Module.MISSION).CurrMission;
        }

        //加载当前的关卡
        public void LoadMission()
        {
            // An already loaded mission is kept so that repeated calls do not discard progress;
            // HandleMissionFinished and a storage reload set mission to null to force a rebuild.
            if (this.mission != null)
            {
                return;
            }
            var storageObj = this.storage.Get<MissionEntity>(Module.MISSION);

            LevelModel model = ConfigManager.GetInstance().GetCurrLevelModel(storageObj.CurrMission);
            // Combines the config model with the saved record so that progress on the current
            // level is restored.
            this.mission = Mission.ValueOf(model, storageObj);
        }

        //加载谋关卡，这个关卡只能是之前完成的，不能是以后的
        public void LoadMission(int playMissionIndex)
        {
            int maxIndex = this.storage.Get<MissionEntity>(Module.MISSION).CurrMission;
            // Example: with CurrMission 12, index 13 throws, 12 goes through LoadMission() with
            // saved progress, and 5 is built from config and maxIndex only, without the saved
            // record.
            if (playMissionIndex > maxIndex)
            {
                throw new ApplicationException("超出关卡限制");
            }
            if (playMissionIndex == maxIndex)
            {
                LoadMission();
            }
            else
            {
                LevelModel model = ConfigManager.GetInstance().GetCurrLevelModel(playMissionIndex);
                this.mission = Mission.ValueOf(maxIndex, playMissionIndex, model);
            }
        }

        /// <summary>
        /// 提示功能
        /// </summary>
        /// <param name="position">null:都不正确，否则表示该位置需要显示跟正确单词的字母相同，不然的话星级都差不多了也没必要提示了</param>
        public MissionActionResult Hint(CellPosition position)
        {
            //扣除道具
            bool result = false;
            // A null position charges a hint item and a specific cell charges a dict item; if the
            // charge fails, null is returned and the mission is untouched, so callers must treat
            // null as a refusal.
            if (position == null)
            {
                result = PlayerManager.GetInstance().DeductHint();
            }
            else
            {
                result = PlayerManager.GetInstance().DeductDict();
            }
            if (!result)
            {
                return null;
            }
            MissionActionResult actionResult = mission.Hint(position);

            // When mission.Passed is set, no starbuf rewards are granted and nothing is saved, as
            // in Answer and HandleMissionFinished.
            if (mission.Passed)
            {
            }
            else
            {
                // Rewards from the revealed cells are granted first, then the mission state is
                // updated and persisted at once.
                ExecuteStarbuf(actionResult.starbufs);
                this.storage.Update(mission.ToEntity());
                this.storage.Persist();
            }

            return actionResult;
        }

        /// <summary>
        /// 闪电功能上线，自动点亮并弹出所有字母，减少玩家游戏事件
        /// </summary>
        /// <returns></returns>
        public MissionActionResult Ligh()
        {
            //扣除道具
            bool result = PlayerManager.GetInstance().DeductLigh();
            if (!result)
            {
                return null;
            }
            // Same flow as Hint, but the Ligh item is always the one charged.
            MissionActionResult actionResult = mission.Ligh();

            if (mission.Passed)
            {
            }
            else
            {
                ExecuteStarbuf(actionResult.starbufs);
                this.storage.Update(mission.ToEntity());
                this.storage.Persist();
            }

            return actionResult;
        }

        /// <summary>
        /// 查出己经查询过的空格
        /// </summary>
        /// <returns>返回false: 扣除道具失败或查询过该词，返回true: 没查询过该词</returns>
        public bool EnableRock(string word)
        {
            // Unlike Dict, this only checks and charges: it neither calls mission.Dict nor saves,
            // so IsDicted stays false for the word after this call.
            if (mission.IsDicted(word))
            {
                return false;
            }
            //扣除道具
            bool result = PlayerManager.GetInstance().DeductDict();
            if (!result)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 词典功能
        /// </summary>
        /// <returns></returns>
        public bool Dict(string word)
        {
            // A word already looked up returns false before any charge, so it costs nothing again.
            if (mission.IsDicted(word))
            {
                return false;
            }

            //扣除道具
            bool result = PlayerManager.GetInstance().DeductDict();
            if (!result)
            {
                return false;
            }

            //查一个词
            mission.Dict(word);

            this.storage.Update(mission.ToEntity());
            this.storage.Persist();
            return true;
        }

        /// <summary>
        /// 提交单词
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public MissionActionResult Answer(string word)
        {
            // Answer never charges items. A hidden (extra) word that is correct is saved without
            // rewards, a correct grid word grants starbufs and then saves, and any other status
            // leaves storage alone; this method calls Update but not Persist, unlike Hint, Ligh
            // and Dict.
            MissionActionResult actionResult = mission.Answer(word);

            if (mission.Passed)
            {
                //关卡通关后不需要在Update关卡进度
            }
            else if (actionResult.status== SubmitResultStatus.HIDDEN_CORRECT)
            {
                this.storage.Update(mission.ToEntity());
            }
            else if (actionResult.status == SubmitResultStatus.CORRECT)
            {
                ExecuteStarbuf(actionResult.starbufs);
                this.storage.Update(mission.ToEntity());
            }
            return actionResult;
        }

        public bool IsExtraWordEnable()
        {
            // Reads the stored record rather than the runtime Mission, so it works even when no
            // mission is loaded.
            return GetMissionEntity().AllHiddenWordCount > 0;
        }


        /// <summary>
        /// 隐藏词刚好1个
        /// </summary>
        /// <returns></returns>
        public bool ShowExtraWord()
        {
            return GetMissionEntity().AllHiddenWordCount == 1;
        }

        //处理buff，将buff对象转变为具体的东西
        void ExecuteStarbuf(List<StarbufCellPosition> starbufCellPositions)
        {
            int currMissionIndex = MissionManager.GetInstance().GetCurrMissionIndex();
            //执行buff
            foreach (var item in starbufCellPositions)
            {
                Debug.Log("===奖励buf：" + item.starbufReward.type);
                // data is the amount passed on, and its text form goes in as the source detail;
                // COIN_AD and any unlisted type grant nothing.
                switch (item.starbufReward.type)
                {
                    case RewardType.COIN:
                        {
                            PlayerManager.GetInstance().RewardGold(item.starbufReward.data, EventEarnSource.FREE_COIN, item.starbufReward.data + string.Empty, false);
                            break;
                        }
                    case RewardType.COIN_AD:
                        {
                            //不考虑
                            break;
                        }
                    case RewardType.HINT_FREE_COUNT:
                        {
                            PlayerManager.GetInstance().DrawHint(item.starbufReward.data, EventEarnSource.FREE_HINT_LETTER, item.starbufReward.data + string.Empty);
                            break;
                        }
                    case RewardType.DICT_FREE_COUNT:
                        {
                            PlayerManager.GetInstance().DrawDict(item.starbufReward.data, EventEarnSource.FREE_HINT_DICT, item.starbufReward.data + string.Empty);
                            break;
                        }
                    case RewardType.LIGH_FREE_COUNT:
                        {
                            PlayerManager.GetInstance().DrawLigh(item.starbufReward.data, EventEarnSource.FREE_HINT_SUPER, item.starbufReward.data + string.Empty);
                            break;
                        }
                    case RewardType.HINT_HALF_TIME:
                        {
                            // The three timed buffs pass data multiplied by 60, so data 5 passes
                            // 300.
                            PlayerManager.GetInstance().DrawHintBuff(item.starbufReward.data * 60, EventEarnSource.FREE_TIME_LETTER, item.starbufReward.data + string.Empty, false);
                            break;
                        }
                    case RewardType.DICT_HALF_TIME:
                        {
                            PlayerManager.GetInstance().DrawDictBuff(item.starbufReward.data * 60, EventEarnSource.FREE_TIME_DICT, item.starbufReward.data + string.Empty, false);
                            break;
                        }
                    case RewardType.LIGH_HALF_TIME:
                        {
                            PlayerManager.GetInstance().DrawLighBuff(item.starbufReward.data * 60, EventEarnSource.FREE_TIME_SUPER, item.starbufReward.data + string.Empty, false);
                            break;
                        }
                    case RewardType.BANK:
                        {
                            PlayerManager.GetInstance().DrawBank(item.starbufReward.data, EventEarnSource.BANK, item.starbufReward.data + string.Empty);
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
        }

        public bool CheckMissionFinished()
        {
            return this.mission.IsMissionFinished();
        }

        public void HandleMissionFinished()
        {
            // A passed mission raises no event and does not advance; in both branches mission is
            // cleared afterwards, so the next LoadMission rebuilds from storage.
            if (mission.Passed)
            {
            }
            else
            {
                int missionId = mission.CurrMissionIndex;
                // Raised with the runtime mission's index and score before the stored record
                // advances; it is invoked with no null check, so a handler must be subscribed by
                // the time an unpassed level finishes.
                OnFinishMissionEvent(mission.CurrMissionIndex, mission.Score);

                var missionEntity = this.storage.Get<MissionEntity>(Module.MISSION);
                missionEntity.NextMission();
                this.storage.Update(missionEntity);
                this.storage.Persist();

                #region firebase
                // Reports missionId, which was captured from the runtime mission before the stored
                // index moved on.
                FirebaseEventPlugin.LevelUp(missionId);
                #endregion
            }
            mission = null;
        }

        /// <summary>
        /// Advances the stored index directly, without raising the finish event or clearing
        /// mission, so LoadMission() keeps the old Mission until something sets it to null.
        /// </summary>
        public void NextMission()
        {
            MissionEntity missionEntity = this.storage.Get<MissionEntity>(Module.MISSION);
            missionEntity.NextMission();
            this.storage.Update(missionEntity);
            this.storage.Persist();
        }

        public StarbufCellPosition AddMissionBuff(RewardItem starbufReward)
        {
            // TryBuff's result is returned as it is; nothing is saved here.
            return this.mission.TryBuff(starbufReward);
        }

        //额外单词是否可领取
        public bool CheckExtraWordReward()
        {
            Mission mission = MissionManager.GetInstance().GetMission();
            int max = MissionManager.GetInstance().GetExtraWordLimit();
            // The claim becomes available once CurHiddenWordCount reaches the current limit; for
            // example, the first claim needs 5 words.
            if (mission.CurHiddenWordCount < max)
            {
                return false;
            }
            return true;
        }

        public bool CollectExtraWordReward(bool ad = false)
        {
            Mission mission = MissionManager.GetInstance().GetMission();
            if (!CheckExtraWordReward())
            {
                return false;
            }
            int max = MissionManager.GetInstance().GetExtraWordLimit();
            // The limit is computed before the claim counter is incremented, so extra words carry
            // over. Example: 7 found, first claim limit 5 leaves 2, and the next limit is 10.
            mission.CurHiddenWordCount -= max;

            int gold = Constants.HIDE_REWARD_GOLD;
            // An ad claim doubles the gold and counts under its own counter; GetExtraWordLimit
            // sums both counters, so either kind of claim raises the next limit.
            if (ad)//如果是广告，翻倍
            {
                gold *= 2;
                mission.HiddeWordRewardAdCount++;
                PlayerManager.GetInstance().RewardGold(gold, EventEarnSource.AD_BOUNS_WORD, mission.HiddeWordRewardAdCount + string.Empty, true);
            }
            else
            {
                mission.HiddeWordRewardCount++;
                PlayerManager.GetInstance().RewardGold(gold, EventEarnSource.BOUNS_WORD, mission.HiddeWordRewardCount + string.Empty, true);
            }
            // The UI is told before the new counts are saved.
            if (OnRefreshExtraWordEvent != null)
            {
                OnRefreshExtraWordEvent(mission);
            }
            this.storage.Update(mission.ToEntity());
            this.storage.Persist();

            return true;
        }

        public int GetExtraWordLimit()
        {
            //领取了第一次后，领取额外单词需要10
            int claimCount = this.mission.HiddeWordRewardAdCount + this.mission.HiddeWordRewardCount;
            // Claims 0, 1 and 2 need 5, 10 and 15 words. From then on the formula uses integer
            // division: claims 3 and 4 need 15, claims 5 to 7 need 20, and claim 8 needs 25.
            switch (claimCount)
            {
                case 0:
                    return 5;
                case 1:
                    return 10;
                case 2:
                    return 15;
                default:
                    {
                        int first = 15;
                        int next = 5;
                        //第4次及以后需要的个数
                        return (claimCount - 2) / 3 * next + first;
                    }
            }
        }
        #endregion
    }
}
