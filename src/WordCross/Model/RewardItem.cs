/*
 * Serializable pair of a reward type and an integer data value, built through ValueOf.
 */
using System;

namespace WordCross.Model
{ 
    [Serializable]
	public class RewardItem
    {
        public RewardType type;

        public int data;

        public static RewardItem ValueOf(RewardType type, int data)
        {
            return new RewardItem{type=type,data =  data};
        }
    }
}
