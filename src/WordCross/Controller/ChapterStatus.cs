/*
 * Switches a chapter entry's UI between locked, in-progress and unlocked looks, showing one of its
 * three child elements at a time plus a progress count text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
    public class ChapterStatus : MonoBehaviour
    {
        public Image unlock;
        public Image locked;
        public Text chapterLevel;

        /// <summary>
        /// Status 0 shows the lock image, 1 the progress text and 2 the unlock image; any other
        /// value leaves the UI untouched.
        /// </summary>
        public void SetStatus(int status, int chapter, int levelOfChapter)
        {
			int chapterLevelCount = Controller.ChapterHelper.GetChapterLevelCount(chapter);
			switch (status)
            {
                case 0:
                    this.locked.gameObject.SetActive(true);
                    this.unlock.gameObject.SetActive(false);
                    this.chapterLevel.gameObject.SetActive(false);
                    break;
                case 1:
                    this.locked.gameObject.SetActive(false);
                    this.unlock.gameObject.SetActive(false);
                    this.chapterLevel.gameObject.SetActive(true);
					// levelOfChapter is zero-based, so 0 in a 10-level chapter reads "1 / 10".
					this.chapterLevel.text = (levelOfChapter + 1) + " / " + chapterLevelCount;
					break;
                case 2:
                    this.locked.gameObject.SetActive(false);
                    this.unlock.gameObject.SetActive(true);
                    this.chapterLevel.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }

        }
    }
}
