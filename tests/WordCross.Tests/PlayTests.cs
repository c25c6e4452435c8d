/*
 * Plays levels through host commands and checks what the rendered screen shows: board rows, the
 * coin counter, item counts, and which dialog is open. Each test starts with Start (a new device
 * at level 1) or PlayAt, then swipes and taps through Run, which keeps the last screen in Screen.
 * A later Start on the same device checks that found words, coins and progress were saved. Coin
 * values assume 100 starting coins and prices of 25 for a hint, 75 for lightning and 50 for the
 * dictionary.
 */
using System.Linq;
using Host;
using UnityEngine;
using WordCross.Model;
using WordCross.Plugin;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>Play through the host: the board, coins and dialogs the player sees.</summary>
    public class PlayTests : GameTest
    {
        [Fact]
        public void SwipedWordsFillTheBoardAndCombosScore()
        {
            Start();
            // TA is not one of the level's words, so all three cells stay empty.
            Run("swipe TA");
            Assert.Contains("board: _ _ _", Screen);
            Run("swipe CAT", "swipe C", "swipe CAT"); // one letter is not sent, so it breaks no combo
            Assert.Contains("board: C A T\nboard: . _ .", Screen);
            Run("swipe ACT");
            // ACT crosses CAT at its A, so the column below fills.
            Assert.Contains("board: . T .", Screen);
            Assert.Contains("Score/Stars: 3", Screen); // combo 1 + 2; the repeat scores nothing
        }

        [Fact]
        public void BonusWordsCountToTheLimitThenPayAndAreListed()
        {
            PlayAt(2);
            Run("swipe ATE", "swipe ARE", "swipe EAR", "swipe ERA");
            Assert.Contains("Extra/Count: 4/5", Screen);
            Assert.Contains("dialog: none", Screen);
            // The fifth extra reaches the limit and opens the reward dialog, which no earlier
            // extra did.
            Run("swipe ART");
            Assert.Contains("dialog: EXTRA_WORD_REWARD", Screen);
            Run("tap Collect");
            // Collecting pays 20 coins. It also resets the count and raises the limit from five to
            // ten.
            Assert.Contains("coinText: 120", Screen);
            Assert.Contains("Extra/Count: 0/10", Screen);
            Run("tap Extra");
            // The list keeps the order the words were found, in lower case, and outlives the
            // collect that reset the count.
            Assert.Contains("wordsText: ate, are, ear, era, art", Screen);
            Assert.Contains("dialog: EXTRA_WORD", Screen);
        }

        [Fact]
        public void ChapterEndPaysThenTheNextChapterUsesItsDialogAndProgressIsResumed()
        {
            PlayAt(3);
            Run("swipe STOP", "swipe SPOT", "swipe TOP");
            // The trailing newline stops this from matching the BALANCE_FOR_THEME_ dialogs.
            Assert.Contains("dialog: BALANCE\n", Screen);
            Assert.Contains("percent: 100%", Screen);
            // At a chapter's end only the chapter button is offered; the level button is absent.
            Assert.DoesNotContain("NextLevel", Screen);
            Run("tap NextChapter");
            Assert.Contains("LEVEL 5", Screen);
            // Moving to the next chapter pays 25 on top of the starting 100.
            Assert.Contains("coinText: 125", Screen);
            Start();
            Run("tap Play");
            Assert.Contains("LEVEL 5", Screen);
            Run("swipe HEART", "tap Claim", "swipe HATE", "swipe EARTH"); // HEART's star opens the spin dialog
            Assert.Contains("dialog: BALANCE_FOR_THEME_3", Screen);
            // One sixth is about 16.7 and is shown rounded as 17.
            Assert.Contains("percent: 17%", Screen); // 1 of the chapter's 6 levels
            Run("tap NextLevel");
            Assert.Contains("LEVEL 6", Screen);
            // The manager's index is zero-based, so LEVEL 6 is index 5.
            Assert.Equal(5, MissionManager.GetInstance().GetCurrMissionIndex());
        }

        [Fact]
        public void HintShowsALetterFromAFreeHintThenForCoinsAndOpensTheShopWhenShort()
        {
            PlayAt(1);
            PlayerManager.GetInstance().DrawHint(1, EventEarnSource.FREE_HINT_LETTER, "");
            // The screen command only renders again, so the free hint count can be read before any
            // tap.
            Assert.Contains("Hint/Free: 1", Run("screen"));
            Run("tap Hint");
            Assert.Contains("board: D _ _", Screen);
            Assert.Contains("coinText: 100", Screen);
            // The free hint is used up, so this one costs 25 coins.
            Run("tap Hint");
            Assert.Contains("board: D O _", Screen);
            Assert.Contains("coinText: 75", Screen);
            Start();
            // This third letter costs another 25, which leaves 50 coins.
            Run("tap Play", "tap Hint"); // both letters were saved; the third completes DOG
            Assert.Contains("board: D O G", Screen);
            Assert.True(MissionManager.GetInstance().GetMission().IsFinished("dog"));
            // 50-30=20 is below the 25-coin hint price, so the tap opens the shop and takes
            // nothing.
            PlayerManager.GetInstance().DeductGold(30);
            Run("tap Hint");
            Assert.Contains("dialog: SHOP", Screen);
            Assert.Contains("coinText: 20", Screen);
        }

        [Fact]
        public void LockedLightningShowsItsGuideAndOnceUnlockedOpensALetterOfEveryWord()
        {
            PlayAt(4);
            // Lightning starts locked, and tapping it only shows its guide.
            Run("tap Lightning");
            Assert.Contains("dialog: GUIDE_LIGH", Screen);
            Run("tap Close");
            PlayerManager.GetInstance().UnlockLigh();
            Run("tap Lightning");
            // One letter opens in each of the four words while the star cell keeps its mark. The
            // use costs 75 of the 100 coins.
            Assert.Contains("board: H * _ _ _\nboard: A . . . .\nboard: _ . . . .\nboard: E _ _ _ _", Screen);
            Assert.Contains("coinText: 25", Screen);
        }

        [Fact]
        public void DictionaryRevealsTheTappedWordOnConfirmAndCancelCostsNothing()
        {
            PlayAt(3);
            // Cancelling before picking a cell closes the dictionary without a Confirm step and
            // without a charge.
            Run("tap Dict", "tap Cancel");
            Assert.DoesNotContain("Confirm", Screen);
            Assert.Contains("coinText: 100", Screen);
            Run("tap Dict", "tap Cell#8", "tap Confirm"); // a cell of TOP only
            Assert.Contains("board: T O P .", Screen);
            Assert.Contains("board: _ _ _ _", Screen);
            // Confirm charged the 50-coin dictionary price.
            Assert.Contains("coinText: 50", Screen);

            // A word already looked up costs no dictionary item.
            MissionManager missions = MissionManager.GetInstance();
            Assert.True(missions.Dict("TOP"));
            // The drawn free item is still unused after the second lookup of TOP.
            PlayerManager.GetInstance().DrawDict(1, EventEarnSource.FREE_HINT_DICT, "");
            Assert.False(missions.Dict("TOP"));
            Assert.Equal(1, PlayerManager.GetInstance().GetPlayer().Dict);
        }

        [Fact]
        public void ShuffleMovesTheLettersAndWordsStillSwipe()
        {
            PlayAt(2);
            Vector3[] before = Letters();
            Run("tap Shuffle");
            Vector3[] after = Letters();
            // At least one of the four letters moved, and every new position matches an old one
            // within one unit, so the shuffle only swaps the slots around.
            Assert.Contains(Enumerable.Range(0, 4), i => Vector3.Distance(after[i], before[i]) > 1);
            Assert.All(after, p => Assert.Contains(before, b => Vector3.Distance(p, b) < 1));
            Run("swipe RATE");
            Assert.Contains("board: R A T E", Screen);
        }

        static Vector3[] Letters()
        {
            // Reads the world positions of the four letter objects by their indexed clone names,
            // in index order, so before and after can be compared slot by slot.
            return Enumerable.Range(0, 4).Select(i => Session.Find("Letter(Clone)#" + i).transform.position).ToArray();
        }
    }
}
