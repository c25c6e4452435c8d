/*
 * Guide types and the contract each guide handler implements for loading an item and handling
 * submitted words.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GuideType
{
    PLAY, DICT, HINT, NO_AD_REMIND, EXTRA_WORD
}

public interface GuideHandler
{
    void Load(GuideItem item);

    bool HandleOnSubmitWord(string word);

    GuideType GetGuideType();
}
