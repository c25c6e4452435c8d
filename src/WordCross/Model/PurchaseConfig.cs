using System;
using UnityEngine;

namespace WordCross.Model
{
    /// <summary>
    /// The store's products and timed offers.
    /// </summary>
    public class PurchaseConfig : ScriptableObject
    {
        public PurchaseConfigItem[] items;
        public PurchaseConfigItem defaultLevelPromotion;
    }

    [Serializable]
    public class PurchaseConfigItem
    {
        public string id;
        public string title;
        public int level;
        public float originalPrice;
        public float discountPrice;
        public int times;
        public RewardItem[] rewards;
        public PurchaseConfigPromotion promotion;
    }

    /// <summary>
    /// When an offer shows: at level val (LEVEL) or login day val (FIRST, DAILY), for sec seconds.
    /// </summary>
    [Serializable]
    public class PurchaseConfigPromotion
    {
        public PromotionType type;
        public int val;
        public int sec;
    }
}
