/*
 * Maps flat level indices to chapters whose sizes come from Constants.CHAPTERS; any chapter past
 * the end of that array reuses its last size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
    public static class ChapterHelper
    {
        public const int DEFAULT_CHAPTER_SIZE = 10;

        public static int GetFirstLevelWithChapter(int chapter)
        {
            return chapter * ChapterHelper.DEFAULT_CHAPTER_SIZE;
        }

        /// <summary>
        /// Subtracts each chapter's size from level until it goes negative and returns {chapter,
        /// index within chapter}, e.g. sizes {5,10} and level 7: 7-5=2, then 2-10&lt;0, so {1,2}.
        /// </summary>
        public static int[] GetChapterLevel(int level){
			
			int[] chapters = WordCross.Common.Constants.CHAPTERS;
			
			int curr_chapter_count = chapters[chapters.Length-1];
			int chapter = 0;
			int levelInChapter = level;
			while (true) {
				levelInChapter = level;
				if (chapters.Length > chapter) {
					curr_chapter_count = chapters [chapter];
				}
				level -= curr_chapter_count;

				if (level < 0) {
					break;
				}
				chapter++;
			}

			return new int[]{chapter,levelInChapter};
		}

		public static int GetChapterLevelCount(int chapter){
			
			int[] chapters = WordCross.Common.Constants.CHAPTERS;

			int currChapterLevelCount = chapters[chapters.Length - 1];
			if (chapters.Length > chapter) {
				currChapterLevelCount = chapters [chapter];
			}

			return currChapterLevelCount;

		}
    }
}
