/*
 * Hands out random star buff rewards at scheduled mission indices, using the weights, per-type
 * caps and stage bands from the StarbufConfig resource. Progress lives in a StarbufEntity in the
 * STARBUF storage module: the last update day, the next mission index due a buff, the number of
 * buffs given and a count for each type. GenerateBuff is called with the current mission index. It
 * grants a buff only when that index is the scheduled one, then schedules the next. Reload must
 * run first to load the config and the storage manager.
 */
using System;
using Toybox;
using Toybox.Commons;
using WordCross.Entity;
using WordCross.Plugin;
using WordCross.Storage;
using UnityEngine;
using System.Collections.Generic;
using WordCross.Common;

namespace WordCross.Model
{
    public class StarbufManager
    {
        //single
        private static StarbufManager instance = null;
        private StorageManager storage;
        /// <summary>
        /// Guards Reload so the config is loaded and the storage handlers are subscribed only once.
        /// </summary>
        private bool isInit = false;
        private StarbufConfig starbufConfig;

        public int[] starbufNormalWeightArray;

        private StarbufManager()
        {
        }

        public static StarbufManager GetInstance()
        {
            if (instance == null)
            {
                instance = new StarbufManager();
            }
            return instance;
        }

        public void Reload()
        {
            if (isInit == true)
            {
                return;
            }
            starbufConfig = Resources.Load<StarbufConfig>("StarbufConfig");
            storage = StorageManager.GetInstance();

            StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
            StorageManager.OnStorageCreateEvent += HandleOnStorageCreateEvent;
            isInit = true;
        }

        private void HandleOnStorageReloadEvent(DataSet dataset)
        {
            storage.ReloadModuleData(Module.STARBUF, () =>
            {
                return CreateStarbufEntity();
            });
        }

        private void HandleOnStorageCreateEvent(DataSet dataset)
        {
            storage.CreateModuleData(() =>
            {
                return CreateStarbufEntity();
            });
        }

        private StarbufEntity CreateStarbufEntity()
        {
            return new StarbufEntity();
        }

        public StarbufEntity GetStarbufEntity()
        {
            return storage.Get<StarbufEntity>(Module.STARBUF);
        }

        public RewardItem GetRandomStarbuf(RewardType type)
        {
            StarbufConfigItem targetItem = null;
            foreach (StarbufConfigItem item in starbufConfig.items)
            {
                if (item.type == type)
                {
                    targetItem = item;
                    break;
                }
            }
            // Picks the first config item of the requested type. Random.Range on ints excludes its
            // upper bound, so max + 1 makes max itself reachable.
            int value = UnityEngine.Random.Range(targetItem.min, targetItem.max + 1);
            return RewardItem.ValueOf(targetItem.type, value);
        }

        public RewardItem GenerateBuff(int currMissionIndex)
        {
            StarbufEntity starbuf = GetStarbufEntity();
            // The schedule carries on during the same day, or while the player is still within the
            // opening missions. Otherwise the else branch starts a fresh day.
            if (TimeUtil.IsSameDay(starbuf.lastupdate) || currMissionIndex <= Constants.INIT_STARBUF_MISSION_INDEX)
            {
                // Any other mission index returns null without changing the stored entity.
                if (starbuf.nextMissionIndex == currMissionIndex)
                {
                    int count = starbuf.count;
                    StarbufConfigStage stage = GetStage(count);

                    //剔除已经到上限的
                    List<StarbufConfigItem> items = new List<StarbufConfigItem>();
                    int weight = 0;
                    foreach (var item in starbufConfig.items)
                    {
                        // A type stays a candidate only while its given count is below its cap for
                        // the current stage. Only those candidates' weights count toward the total
                        // used for the roll.
                        int givenCount = starbuf.records.GetValueOrDefault(item.type, 0);
                        if (givenCount < item.limit[stage.level])
                        {
                            items.Add(item);
                            weight += item.weight[stage.level];
                        }
                    }


                    //根据权重随机一个类型
                    int randWeight = UnityEngine.Random.Range(0, weight);
                    StarbufConfigItem targetItem = null;
                    // Subtracting weights in order maps the roll to a type. With weights 5 and 3
                    // the roll is 0 to 7: 0 to 4 picks the first type and 5 to 7 the second.
                    for (int i = 0; i < items.Count; i++)
                    {
                        StarbufConfigItem item = items[i];
                        randWeight -= item.weight[stage.level];
                        if (randWeight < 0)
                        {
                            targetItem = item;
                            break;
                        }
                    }
                    // Stays null when every type is capped, because the candidate list is empty;
                    // the schedule still advances below.
                    if (targetItem == null)
                    {
                        Debug.LogWarning("the starbuf is null");
                    }
                    else
                    {
                        starbuf.AddRecord(targetItem.type);
                    }

                    //更新下次生成的奖励避免连续
                    count++;
                    // The next gap comes from the stage of the incremented count, and rangeMax is
                    // included. At mission 20 with a range of 3 to 5, the next buff lands on 23,
                    // 24 or 25.
                    StarbufConfigStage nextStage = GetStage(count);
                    int nextMissionIndex = currMissionIndex + UnityEngine.Random.Range(nextStage.rangeMin, nextStage.rangeMax + 1);
                    starbuf.SetNextMissionIndex(count, nextMissionIndex);
                    storage.Update(starbuf, false);

                    if (targetItem == null)
                    {
                        return null;
                    }
                    return RewardItem.ValueOf(targetItem.type, UnityEngine.Random.Range(targetItem.min, targetItem.max + 1));
                }
            }
            else
            {
                // On a new day past the opening missions, the record is reset and the next buff is
                // scheduled from the first stage's range. This call grants nothing.
                StarbufConfigStage stage = GetStage(0);
                int nextMissionIndex = currMissionIndex + UnityEngine.Random.Range(stage.rangeMin, stage.rangeMax + 1);
                starbuf.Reset(nextMissionIndex);
                storage.Update(starbuf, false);
            }

            return null;
        }

        /// <summary>
        /// Stage limits form consecutive bands of buff counts. With limits 3 and 5, counts 0 to 2
        /// map to the first stage, 3 to 7 to the second, and 8 or more fall back to the first
        /// stage.
        /// </summary>
        private StarbufConfigStage GetStage(int count)
        {
            StarbufConfigStage stage = null;
            for (int i = 0; i < starbufConfig.stages.Length; i++)
            {
                count = count - starbufConfig.stages[i].limit;
                if (count < 0)
                {
                    stage = starbufConfig.stages[i];
                    break;
                }
            }
            if (stage == null)
            {
                return starbufConfig.stages[0];
            }
            return stage;
        }
        /// <summary>
        /// 根据权重随机一个索引
        /// </summary>
        /// <param name="weights"></param>
        /// <returns></returns>
        private int SelectFromWeight(int[] weights)
        {
            int sum = 0;
            foreach (int weight in weights)
            {
                sum += weight;
            }
            int rand = UnityEngine.Random.Range(0, sum);
            for (int i = 0; i < weights.Length; i++)
            {
                rand -= weights[i];
                if (rand <= 0)
                {
                    return i;
                }
            }
            return 0;
        }

    }
}
