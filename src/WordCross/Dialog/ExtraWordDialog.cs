/*
 * Builds the dialog text from the mission state once, in Start, so words found while it is open
 * are not added.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Dialog
{
    /// <summary>
    /// Lists the bonus words found in this level and the count toward the next reward.
    /// </summary>
    public class ExtraWordDialog : Dialog
    {
        public Text wordsText;
        public Text countText;

        protected override void Start()
        {
            base.Start();

            Mission mission = MissionManager.GetInstance().GetMission();
            List<string> words = new List<string>();
            foreach (var pair in mission.HiddenWords)
            {
                // Only entries whose flag is true are found words; with none, wordsText is empty.
                if (pair.Value)
                {
                    words.Add(pair.Key);
                }
            }
            wordsText.text = string.Join(", ", words);
            // For example, 3 found with a limit of 10 shows "3/10".
            countText.text = string.Format("{0}/{1}", mission.CurHiddenWordCount, MissionManager.GetInstance().GetExtraWordLimit());
        }
    }
}
