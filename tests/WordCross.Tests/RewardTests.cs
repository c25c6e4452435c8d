/*
 * Plays the reward features through host commands and reads them off the rendered screen: the
 * board's star and spin dialog, the video button, the daily panel, settings, themes, the bank, the
 * shop and promotions. Each test places a returning device with PlayAt and Advance, then calls
 * Start again to confirm what was saved. Paid purchases are finished with
 * IAPManager.CompletePurchaseForTest after the tap itself reports unpaid.
 */
using EasyMobile;
using Host;
using WordCross.Model;
using WordCross.Plugin;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>Rewards, menu, themes, bank, shop and promotions, played through the host.</summary>
    public class RewardTests : GameTest
    {
        [Fact]
        public void StarOnACellPaysWhenItOpensAndTheSpinDialogClaims()
        {
            // Level 5 (index 4) holds the first scheduled star; with seed 1 it is 21 coins after an ad.
            Assert.Contains("board: _ * _ _ _", PlayAt(4));
            Run("swipe HEART");
            Assert.Contains("dialog: SPIN", Screen);
            // The spin shows its reward before paying: the coins stay at 100 until Claim adds the
            // 21.
            Assert.Contains("SPIN(Clone)/Reward/count: ×21", Screen);
            Assert.Contains("coinText: 100", Screen);
            Run("tap Claim");
            Assert.Contains("coinText: 121", Screen);
            Assert.Contains("dialog: none", Screen);
            // Only the board rows are searched, and the star mark has left them after the claim.
            Assert.DoesNotContain("*", Screen.Substring(Screen.IndexOf("board:")));
        }

        [Fact]
        public void VideoButtonShowsFromLevelSixAndPaysTheAdReward()
        {
            // Index 4 is level 5, one level below where the video button first appears.
            Assert.DoesNotContain("Video", PlayAt(4));
            Advance(1);
            Start();
            Assert.Contains("Buttom/Video/Label", Run("tap Play"));
            // The ad pays 20 coins, and the button is gone once used.
            Run("tap Video");
            Assert.Contains("Coins/coinText: 120", Screen);
            Assert.DoesNotContain("Buttom/Video", Screen);
        }

        [Fact]
        public void DailyRewardOpensByItselfFromLevelEightAndClaimsOnce()
        {
            Assert.Contains("DayToday(Clone)/Claim", PlayAt(7));
            Assert.Contains("Lightning/Locked: locked", Screen);
            // Day 1 gives one free lightning, which also unlocks the item.
            Run("tap Claim");
            Assert.DoesNotContain("Lightning/Locked", Screen);
            Assert.Contains("Lightning/Free: 1", Screen);
            Run("tap Menu", "tap DAILY");
            Assert.Contains("DayClaimed(Clone)/Day: 1", Screen);
            Assert.DoesNotContain("Claim/Label", Screen);
            // After a restart the same day does not reopen the panel, and the claim is recorded
            // only once.
            Start();
            Assert.DoesNotContain("DailyPanel", Run("tap Play"));
            Assert.Single(Player.DailyRewardDays);
        }

        [Fact]
        public void SettingSwitchesAreSavedAndAppliedAndHomeIsOneTapAway()
        {
            PlayAt(2);
            Run("tap Menu");
            Assert.Contains("SettingPanel/FacebookLogin/Label", Screen);
            Assert.Contains("SettingPanel/Music/On: on", Screen);
            // All three switches go off: both audio sources are muted and the scheduled
            // notifications are cleared.
            Run("tap Music", "tap Sound", "tap Notification");
            Assert.DoesNotContain("/On: on", Screen);
            Assert.True(Music.instance.audioSource.mute);
            Assert.True(Sound.instance.audioSource.mute);
            Assert.Empty(LocalNotification.Scheduled);
            // Home is one tap from the in-game menu.
            Assert.Contains("Home/Play/Label", Run("tap Home"));
            Start();
            Assert.True(Music.instance.audioSource.mute);
            Assert.True(Sound.instance.audioSource.mute);
            Run("tap Play", "tap Menu");
            Assert.DoesNotContain("/On: on", Screen);
            // Switching notifications back on schedules them again.
            Run("tap Notification");
            Assert.Contains("SettingPanel/Notification/On: on", Screen);
            Assert.NotEmpty(LocalNotification.Scheduled);
        }

        [Fact]
        public void SkinRewardUnlocksAThemeAndChangingItRebuildsTheBoard()
        {
            PlayAt(2);
            Run("swipe RATE", "tap Menu", "tap THEME");
            Assert.Contains("ThemePanel/LOVELY/Locked: locked", Screen);
            // Tapping a locked theme changes nothing, and the CLASSIC background stays.
            Run("tap LOVELY");
            Assert.NotNull(Session.Find("BackGroundCLASSIC"));
            // A SKIN reward of 1 unlocks LOVELY but leaves JAPAN locked.
            PlayerManager.GetInstance().Reward(EventEarnSource.DAILY, "", RewardItem.ValueOf(RewardType.SKIN, 1));
            Run("tap SETTING", "tap THEME");
            Assert.DoesNotContain("LOVELY/Locked", Screen);
            Assert.Contains("ThemePanel/JAPAN/Locked: locked", Screen);
            // Selecting the theme swaps the background object and rebuilds the board with the
            // found RATE kept.
            Run("tap LOVELY");
            Assert.Contains("ThemePanel/LOVELY/Selected", Screen);
            Assert.NotNull(Session.Find("BackGroundLOVELY"));
            Assert.Null(Session.Find("BackGroundCLASSIC"));
            Assert.Contains("board: R A T E", Screen);
            Start();
            Run("tap Play");
            Assert.NotNull(Session.Find("BackGroundLOVELY"));
        }

        [Fact]
        public void StarBankRewardsFillTheBankUpToFiveHundredAndPigsStayUnpaid()
        {
            PlayAt(2);
            PlayerManager.GetInstance().DrawBank(480, EventEarnSource.BANK, "");
            // A BANK star of 50 is added and placed at a cell of RATE. The screen command renders
            // it, so swiping RATE opens it.
            var star = MissionManager.GetInstance().AddMissionBuff(RewardItem.ValueOf(RewardType.BANK, 50));
            WordCross.Controller.WordRegion.instance.SetStarBufPosition(star.cellPosition);
            Run("screen", "swipe RATE");
            Assert.Contains("SPIN(Clone)/Reward/count: ×50", Screen);
            Run("tap Claim", "tap Menu", "tap Bank");
            Assert.Contains("dialog: BANK", Screen);
            // 480+50 is capped at 500. The third pig lists 1500 coins.
            Assert.Contains("BankPanel/coin0: 500", Screen);
            Assert.Contains("BankPanel/coin2: =     1500", Screen);
            Run("tap BuyPig3");
            // The unpaid purchase leaves both the bank and the gold unchanged.
            Assert.Contains("Purchase failed: unpaid", Screen);
            Assert.Equal(500, Player.Bank);
            Assert.Equal(100, Player.Gold);
        }

        [Fact]
        public void ShopListsProductsUnpaidGrantsNothingAndAPaidPurchaseGrants()
        {
            PlayAt(1);
            Run("tap Menu", "tap Home", "tap Shop");
            Assert.Contains("Products/normal_01/Label: 500 coins $0.99", Screen);
            Assert.Contains("Products/normal_06/Label: 40000 coins $49.99", Screen);
            Run("tap normal_02");
            Assert.Contains("Purchase failed: unpaid", Screen);
            Assert.Contains("Home/Coins/coinText: 100", Screen);
            // Completing normal_02 adds 1200 to the 100 coins, and the total is saved.
            IAPManager.CompletePurchaseForTest("normal_02");
            Assert.Contains("Home/Coins/coinText: 1300", Run("screen"));
            Start();
            Assert.Contains("Home/Coins/coinText: 1300", Screen);
        }

        [Fact]
        public void PromotionOffersTheLevelPackFromLevelThirtyOneOnceWithACountdown()
        {
            // Index 29 is level 30, one level below the offer.
            Assert.DoesNotContain("PROMOTION", PlayAt(29));
            Advance(1);
            Start();
            Run("tap Play");
            Assert.Contains("dialog: PROMOTION", Screen);
            Assert.Contains("PromotionView/title: Level 31 pack", Screen);
            // The countdown is in hh:mm:ss form with an hour of 01 or 02.
            Assert.Matches(@"PromotionView/timeText: 0[12]:\d\d:\d\d", Screen);
            Run("tap Close");
            // Once closed, the offer does not reopen on the next load.
            Start();
            Assert.Contains("dialog: none", Run("tap Play"));
        }
    }
}
