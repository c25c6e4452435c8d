/*
 * Dialog kinds, and display modes for opening a dialog while others are showing.
 */
using UnityEngine;
using WordCross.Model;

namespace WordCross.Dialog
{
    public enum DialogShow
    {
        DONT_SHOW_IF_OTHERS_SHOWING,
        REPLACE_CURRENT,
        STACK,
        SHOW_PREVIOUS,
        OVER_CURRENT
    }

    /// <summary>
    /// Values follow declaration order from 0, so inserting a member shifts the stored integer of
    /// every later one.
    /// </summary>
    public enum DialogType
    {
        SHOP,
        EXTRA_WORD,
        THEME,
        SETTING,
        FB_DATA_EXISTED,
        LOOKUP_DICT,
        RANK,
        FB_CONFIRM_PROGRESS,
        FB_SELECT_PROGRESS,
        BALANCE,
        PROMOTION,
        BANK,
        BUFF,
        GUIDE_LIGH,
        HOWTOPLAY,
        SPIN,
        RATE,
        EXTRA_WORD_REWARD,
        BALANCE_FOR_THEME_3,
        BALANCE_FOR_THEME_5
    }

}
