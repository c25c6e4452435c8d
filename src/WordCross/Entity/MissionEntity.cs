/*
 * Tracks progress in the current mission: index, word pools, found and hidden words, revealed hint
 * cells, score, combo and hidden-word reward counters. NextMission moves to the next index, clears
 * the per-mission sets and keeps a count of missions finished on the same day. GetModule tags the
 * object as MISSION, the key DataSet stores it under.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Toybox.Commons;

namespace WordCross.Entity
{
    [Serializable]
    public class MissionEntity : IEntity
    {
        /// <summary>
        /// Every set starts empty and non-null; ValueOf(int) relies on these defaults.
        /// </summary>
        public MissionEntity()
        {
            CurrMission = 0;
            DictWords = new HashSet<string>();
            AnswerWords = new HashSet<string>();
            HiddenWords = new HashSet<string>();
            Hints = new HashSet<int>();
            Score = 0;
            Combo = 0;
        }

        /// <summary>
        /// 卡砖记录
        /// </summary>
        [JsonProperty]
        public int CurrMission { get; private set; }
        /// <summary>
        /// 用字池内的字眼，玩家可以挑选
        /// </summary>
        [JsonProperty]
        public HashSet<string> DictWords { get; private set; }
        /// <summary>
        /// 玩家已经找到的单词数量
        /// </summary>
        [JsonProperty]
        public HashSet<string> AnswerWords { get; private set; }
        /// <summary>
        /// 摆放在格子里的隐藏词
        /// </summary>
        [JsonProperty]
        public HashSet<string> HiddenWords { get; private set; }
        /// <summary>
        /// 使用提示显示过的空格
        /// </summary>
        [JsonProperty]
        public HashSet<int> Hints { get; private set; }
        /// <summary>
        /// 玩家获得的分数
        /// </summary>
        [JsonProperty]
        public int Score { get; private set; }

        /// <summary>
        /// Reset to 0 by NextMission together with Score.
        /// </summary>
        [JsonProperty]
        public int Combo { get; private set; }

        /// <summary>
        /// [已经领取的]隐藏单词数量
        /// </summary>
        [JsonProperty]
        public int CurHiddenWordCount { get; internal set; }

        /// <summary>
        /// 隐藏单词总数量 
        /// </summary>
        [JsonProperty]
        public int AllHiddenWordCount { get; internal set; }

        /// <summary>
        /// 当隐藏单词找齐时，[真的领取隐藏单次奖励]的个数 
        /// </summary>
        [JsonProperty]
        public int HiddeWordRewardCount { get; internal set; }

        /// <summary>
        /// 当隐藏单词找齐时，[看广告领取隐藏单次奖励]的个数 
        /// </summary>
        [JsonProperty]
        public int HiddeWordRewardAdCount { get; internal set; }

        /// <summary>
        /// The TimeUtil.CurrentTimeSeconds value taken at the last NextMission call; it starts at
        /// 0.
        /// </summary>
        [JsonProperty]
        public long Lastupdate { get; private set; }

        /// <summary>
        /// Counts missions completed after the first one of the same day.
        /// </summary>
        [JsonProperty]
        public int TodayFinishCount { get; private set; }

        /// <summary>
        /// The hidden-word counters are not reset here, so they carry over into the next mission.
        /// </summary>
        public void NextMission()
        {
            CurrMission = CurrMission + 1;
            DictWords.Clear();
            AnswerWords.Clear();
            HiddenWords.Clear();
            Hints.Clear();
            Score = 0;
            Combo = 0;

            // The first completion on a new day resets the count to 0, and each later one that day
            // adds one: 0, then 1, then 2.
            if (TimeUtil.IsSameDay(Lastupdate))
            {
                TodayFinishCount = TodayFinishCount + 1;
            }
            else
            {
                TodayFinishCount = 0;
            }

            Lastupdate = TimeUtil.CurrentTimeSeconds();
        }

        /// <summary>
        /// Only the index is set; everything else keeps the constructor defaults.
        /// </summary>
        public static MissionEntity ValueOf(int currMission)
        {
            return new MissionEntity { CurrMission = currMission };
        }

        /// <summary>
        /// The dictWords, answerWords and hints arguments are stored as given (the same set
        /// objects), not copied. Combo, Lastupdate and TodayFinishCount stay at their defaults.
        /// </summary>
        public static MissionEntity ValueOf(int currMission, HashSet<string> dictWords, HashSet<string> answerWords, Dictionary<string, bool> hiddenWords, HashSet<int> hints, int score, int curHiddenWordCount, int allHiddenWordCount, int hiddeWordRewardCount, int hiddeWordRewardAdCount)
        {
            MissionEntity mission = new MissionEntity();
            mission.DictWords = dictWords;
            mission.CurrMission = currMission;
            mission.AnswerWords = answerWords;

            // Only hidden words whose flag is true are kept. For example, {"cat": true, "dog":
            // false} stores just "cat".
            foreach (var item in hiddenWords)
            {
                if(item.Value)
                {
                    mission.HiddenWords.Add(item.Key);
                }
            }

            mission.Hints = hints;
            mission.Score = score;
            mission.CurHiddenWordCount = curHiddenWordCount;
            mission.AllHiddenWordCount = allHiddenWordCount;
            mission.HiddeWordRewardCount = hiddeWordRewardCount;
            mission.HiddeWordRewardAdCount = hiddeWordRewardAdCount;

            return mission;
        }

        public Module GetModule()
        {
            return Module.MISSION;
        }
    }
}
