using System;
using UnityEngine;

namespace WordCross.Model
{
    /// <summary>
    /// Star rewards: the reward kinds and the stages of the schedule.
    /// </summary>
    public class StarbufConfig : ScriptableObject
    {
        public StarbufConfigItem[] items;
        public StarbufConfigStage[] stages;
    }

    /// <summary>
    /// One reward kind, paying min..max; limit and weight are per stage level.
    /// </summary>
    [Serializable]
    public class StarbufConfigItem
    {
        public RewardType type;
        public int min;
        public int max;
        public int[] limit;
        public int[] weight;
    }

    /// <summary>
    /// A stage lasts limit rewards; the next reward comes rangeMin..rangeMax missions later.
    /// </summary>
    [Serializable]
    public class StarbufConfigStage
    {
        public int level;
        public int limit;
        public int rangeMin;
        public int rangeMax;
    }
}
