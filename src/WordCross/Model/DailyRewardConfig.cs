using System;
using UnityEngine;

namespace WordCross.Model
{
    /// <summary>
    /// The daily reward of each claim day, in claim order.
    /// </summary>
    public class DailyRewardConfig : ScriptableObject
    {
        public DailyRewardDay[] rewardDays;
    }

    [Serializable]
    public class DailyRewardDay
    {
        public RewardItem[] items;
    }
}
