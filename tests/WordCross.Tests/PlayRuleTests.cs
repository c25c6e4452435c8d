/*
 * Checks the rules of play by driving levels with host commands and also reaching into
 * PlayerManager and MissionManager to grant items, buffs and gold or to read scores. Each test
 * starts from PlayAt, which saves a returning device at a zero-based level and opens the game
 * scene, so Screen holds the rendered board, counters and dialog. A later Start on the same device
 * reloads saved data, so what a resumed level shows proves what was persisted. Coin values assume
 * 100 starting coins and full prices of 25, 75 and 50 for hint, lightning and dictionary.
 */
using Xunit;
using WordCross.Model;
using WordCross.Plugin;

namespace WordCross.Tests
{
    /// <summary>The rules play rests on: answers and combos, item costs, saved progress, the bonus reward.</summary>
    public class PlayRuleTests : GameTest
    {
        /// <summary>
        /// Gives the session's PlayerManager singleton; changes made through it appear on the
        /// screen the next Run renders.
        /// </summary>
        static PlayerManager Players => PlayerManager.GetInstance();

        [Fact]
        public void CombosRiseToFourRepeatsNeitherScoreNorBreakAndAWrongWordBreaks()
        {
            PlayAt(2);
            // The combo rises by one per word and stops at 4. Extras score too, so the five words
            // add up to 14.
            Run("swipe RATE", "swipe ATE", "swipe ARE", "swipe EAR", "swipe ERA"); // 1+2+3+4+4
            // Found words swiped again add no score and do not reset the combo, as TEA still
            // scoring 4 below shows.
            Run("swipe ATE", "swipe RATE"); // found again
            Assert.Contains("Extra/Count: 4/5", Screen);
            Assert.Equal(14, MissionManager.GetInstance().GetMission().Score);
            // TEA scores at the capped combo, 14+4=18; RTE is no word, so it resets the combo and
            // leaves the board as it was.
            Run("swipe TEA", "swipe RTE"); // 4, then wrong
            Assert.Contains("board: R A T E\nboard: . . E .\nboard: . _ A _", Screen);
            // After the reset the combo starts again at 1, so 18+1=19.
            Run("swipe EAT"); // 1
            Assert.Contains("Score/Stars: 19", Screen);
        }

        [Fact]
        public void FreeItemsAreUsedBeforeCoinsAndShortCoinsOpenTheShop()
        {
            PlayAt(5);
            // Lightning has to be unlocked before a free lightning can be used instead of opening
            // its guide.
            Players.UnlockLigh();
            Players.DrawHint(1, EventEarnSource.FREE_HINT_LETTER, "");
            Players.DrawLigh(1, EventEarnSource.FREE_HINT_SUPER, "");
            Players.DrawDict(1, EventEarnSource.FREE_HINT_DICT, "");
            // Dict needs Confirm before it applies. With one free item of each kind, all three
            // uses leave the 100 coins untouched.
            Run("tap Hint", "tap Lightning", "tap Dict", "tap Confirm");
            Assert.Contains("board: L I M E\nboard: I . . _\nboard: _ . . _", Screen);
            Assert.Contains("coinText: 100", Screen);
            Assert.Contains("Lightning/Price: 75", Screen);
            // 100-51=49 is below both the 75 lightning price and the 50 dictionary price, so each
            // tap opens the shop and takes nothing.
            Players.DeductGold(51);
            Run("tap Lightning");
            Assert.Contains("dialog: SHOP", Screen);
            Run("tap Close", "tap Dict");
            Assert.Contains("dialog: SHOP", Screen);
            Assert.Contains("coinText: 49", Screen);
        }

        [Fact]
        public void AHalfPriceBuffHalvesEachPriceRoundingDown()
        {
            PlayAt(5);
            Players.UnlockLigh();
            Players.DrawHintBuff(600, EventEarnSource.FREE_TIME_LETTER, "");
            Players.DrawLighBuff(600, EventEarnSource.FREE_TIME_SUPER, "");
            Players.DrawDictBuff(600, EventEarnSource.FREE_TIME_DICT, "");
            Run("screen");
            // Each price is halved and rounded down: 25/2=12, 75/2=37, 50/2=25.
            Assert.Contains("Hint/Price: 12", Screen);
            Assert.Contains("Lightning/Price: 37", Screen);
            Assert.Contains("Dict/Price: 25", Screen);
            Run("tap Hint", "tap Lightning", "tap Dict", "tap Confirm");
            // The buffs lower the price without making the items free: 100-12-37-25=26.
            Assert.Contains("coinText: 26", Screen);
        }

        [Fact]
        public void FoundWordsAndFinishedLevelsAreResumedByANewLoad()
        {
            PlayAt(1);
            // No free hint was drawn, so this hint costs 25 coins, which is why 75 coins remain at
            // the end.
            Run("swipe DOG", "tap Hint"); // the hint saves the level
            Start();
            Run("tap Play");
            Assert.Contains("board: D O G", Screen);
            // GOD finishes the level and NextLevel saves index 2, so the next load opens LEVEL 3
            // with an empty board.
            Run("swipe GOD", "tap NextLevel");
            Start();
            Run("tap Play");
            Assert.Contains("LEVEL 3", Screen);
            Assert.Contains("board: _ _ _ _", Screen);
            // Player.Score counts the two words found across the restart. 75 is 100 less the one
            // 25-coin hint.
            Assert.Equal(2, Player.Score); // DOG before the restart, GOD after
            Assert.Equal(75, Player.Gold);
        }

        [Fact]
        public void TheBonusRewardAfterAnAdIsDoubleAndRaisesTheSavedLimit()
        {
            PlayAt(2);
            // Five extras reach the limit of five. Collecting after the ad pays 40, twice the 20
            // the plain collect pays in PlayTests.
            Run("swipe ATE", "swipe ARE", "swipe EAR", "swipe ERA", "swipe ART", "tap CollectWithAds");
            Assert.Contains("coinText: 140", Screen);
            Start();
            Run("tap Play");
            // After a reload the count is back at zero and the limit is still ten, so the raised
            // limit was saved.
            Assert.Contains("Extra/Count: 0/10", Screen);
            Assert.Equal(140, Player.Gold);
        }

        [Fact]
        public void ALevelWhoseLastWordOpensAStarFinishesOnceTheSpinIsClaimed()
        {
            PlayAt(4);
            // HEART is the level's last word and its cell holds the star, so the spin dialog comes
            // up before the level ends.
            Run("swipe HATE", "swipe EARTH", "swipe HEART");
            Assert.Contains("dialog: SPIN", Screen);
            Run("tap Claim");
            // Only after the claim does the level finish and show the chapter dialog.
            Assert.Contains("dialog: BALANCE_FOR_THEME_3", Screen);
        }

        [Fact]
        public void TheLastChapterFifteenLevelUsesItsDialogAndPaysFiftyAfterAnAd()
        {
            // Index 147 is level 148, the last one of its chapter.
            PlayAt(147);
            Run("tap Close", "tap CloseMenu"); // the offer and the daily reward opened by themselves
            Run("swipe STOP", "swipe SPOT", "swipe TOP");
            Assert.Contains("dialog: BALANCE_FOR_THEME_5", Screen);
            Run("tap NextChapterWithAds");
            Assert.Contains("LEVEL 149", Screen);
            // The 100 starting coins plus the 50 the chapter pays after the ad.
            Assert.Equal(150, Player.Gold);
        }
    }
}
