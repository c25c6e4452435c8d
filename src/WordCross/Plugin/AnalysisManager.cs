/*
 * Source tags for earn and spend analytics events.
 */
using UnityEngine;

namespace WordCross.Plugin
{
    public enum EventEarnSource
    {
        DAILY, BOUNS_WORD, AD_BOUNS_WORD, AD_REWARD,
        FB_LOGIN, FREE_COIN,

        FREE_AD_REWARD,
        FREE_HINT_LETTER, FREE_HINT_DICT, FREE_HINT_SUPER,
        FREE_TIME_LETTER, FREE_TIME_DICT, FREE_TIME_SUPER,

        /// <summary>
        /// PURCHASE is 13 here but 6 in EventSpendSource, so the two enums cannot be cast into each
        /// other.
        /// </summary>
        PURCHASE, FREE_BANK, RATE,
        CHAPTER, AD_CHAPTER, BANK, SKIN
    }

    public enum EventSpendSource
    {
        STAGE_LETTER, STAGE_DICT, STAGE_SUPER,
        STAGE_FREE_LETTER, STAGE_FREE_DICT, STAGE_FREE_SUPER,
        PURCHASE
    }
}
