/*
 * Checks reward rules, mostly by calling the managers directly and by using host commands where
 * the screen matters. The rules covered are daily claims, the star schedule, the bank's range and
 * pig payout, purchase grants, promotion choice, saved settings and dialog replacement. Home and
 * PlayAt both start a device twice: once to create saved data and once to load it as a returning
 * player, so the asserts see loaded state. A tap on a buy button only ends in an unpaid failure,
 * so grants are triggered with IAPManager.CompletePurchaseForTest. Coin values assume 100 starting
 * coins.
 */
using System;
using System.Collections.Generic;
using EasyMobile;
using UnityEngine;
using WordCross.Dialog;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;
using WordCross.Storage;
using WordCross.Theme;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>The reward rules: daily claims, star schedule, bank, purchases, promotions, settings, dialogs.</summary>
    public class RewardRuleTests : GameTest
    {
        /// <summary>
        /// Today shifted by the given number of days, in the yyyyMMdd form DailyRewardDays stores.
        /// </summary>
        static string Day(int offset) => DateTime.Now.AddDays(offset).ToString("yyyyMMdd");

        // A returning device on the home screen at level 2.
        void Home()
        {
            Start();
            // Progress has to be advanced between the two starts: the first creates the saved data
            // and the second loads it back.
            Advance(1);
            Start();
        }

        // ---- daily reward claims ----

        [Fact]
        public void DailyRewardNextDayPaysTheFollowingDayOnceAndNothingAfterTheLast()
        {
            Start();
            Advance(7);
            Player.DailyRewardDays.Add(Day(-1));
            // Persist writes the edited claim list, so the next Start loads yesterday's claim.
            StorageManager.GetInstance().Persist();
            Start();
            Assert.Contains("DayToday(Clone)/Day: 2", Run("tap Play"));
            Run("tap Claim");
            // Day 2 pays 25 coins on top of 100, and today's date is appended after yesterday's.
            Assert.Equal(125, Player.Gold);
            Assert.Equal(new[] { Day(-1), Day(0) }, Player.DailyRewardDays);
            Assert.False(PlayerManager.GetInstance().HasDailyRewardForCurrDay());
            Player.DailyRewardDays.Clear();
            // With claims on each of the seven previous days the schedule is used up, so no reward
            // remains today and drawing returns null.
            for (int i = 7; i > 0; i--) Player.DailyRewardDays.Add(Day(-i));
            Assert.False(PlayerManager.GetInstance().HasDailyRewardForCurrDay());
            Assert.Null(PlayerManager.GetInstance().DrawDailyReward());
        }

        // ---- star reward schedule ----

        [Fact]
        public void StarRewardsFollowTheScheduleWithinTheirLimitsAndRestartOnAnotherDay()
        {
            Start();
            StarbufManager stars = StarbufManager.GetInstance();
            StarbufEntity entity = stars.GetStarbufEntity();
            // Index 3 gets no star; index 4 gets the first one.
            Assert.Null(stars.GenerateBuff(3));
            Assert.NotNull(stars.GenerateBuff(4));
            Assert.InRange(entity.nextMissionIndex, 5, 6);
            // Fourteen more stars follow. Each appears exactly at nextMissionIndex and never one
            // level before it. Each moves the next index on by 1 to 2 levels for the first three,
            // then by 1 to 4.
            for (int n = 1; n < 15; n++)
            {
                int at = entity.nextMissionIndex;
                Assert.Null(stars.GenerateBuff(at - 1));
                Assert.NotNull(stars.GenerateBuff(at));
                Assert.InRange(entity.nextMissionIndex, at + 1, at + (n < 4 ? 2 : 4));
            }
            StarbufConfig config = Resources.Load<StarbufConfig>("StarbufConfig");
            // Each reward type's tally in records stays within the second entry of its limit.
            foreach (StarbufConfigItem item in config.items)
                Assert.True(entity.records.GetValueOrDefault(item.type) <= item.limit[1], item.type + " over its limit");

            // Moving the last update back one day (86400 seconds) makes the next call see a new
            // day. It returns no star, clears count and records, and sets the next star 1 to 2
            // levels ahead, as at the start.
            entity.lastupdate -= 86400;
            int next = entity.nextMissionIndex;
            Assert.Null(stars.GenerateBuff(next));
            Assert.Equal(0, entity.count);
            Assert.Empty(entity.records);
            Assert.InRange(entity.nextMissionIndex, next + 1, next + 2);
        }

        // ---- bank limits ----

        [Fact]
        public void BankStaysWithinZeroToFiveHundredAndAPaidPigEmptiesItIntoCoins()
        {
            Home();
            PlayerManager players = PlayerManager.GetInstance();
            // A negative amount cannot take the bank below zero.
            players.DrawBank(-10, EventEarnSource.BANK, "");
            Assert.Equal(0, Player.Bank);
            players.DrawBank(249, EventEarnSource.BANK, "");
            // 249 coins is still state 0; the 250th coin moves the bank to state 1.
            Assert.Equal(0, players.GetBankState());
            players.DrawBank(1, EventEarnSource.BANK, "");
            Assert.Equal(1, players.GetBankState());
            // 250+300=550 is capped at 500, which is state 2.
            players.DrawBank(300, EventEarnSource.BANK, "");
            Assert.Equal(500, Player.Bank);
            Assert.Equal(2, players.GetBankState());
            Assert.Contains("BankPanel/coin0: 500", Run("tap Bank"));
            // Completing the pig purchase empties the bank into coins: 100 plus 1500 gives 1600,
            // and both values survive a restart.
            IAPManager.CompletePurchaseForTest("pig_03");
            Assert.Contains("BankPanel/coin0: 0", Run("screen"));
            Assert.Equal(1600, Player.Gold);
            Start();
            Assert.Equal(0, Player.Bank);
            Assert.Equal(1600, Player.Gold);
        }

        // ---- purchase grant path ----

        [Fact]
        public void PaidOfferGrantsEveryRewardAndEndsTheOfferWhileUnpaidAndDisabledGrantNothing()
        {
            Home();
            PurchaseManager purchases = PurchaseManager.GetInstance();
            // Index 30 qualifies for a promotion, which the shop then lists.
            Assert.NotNull(purchases.GeneratePurchaseWithPromotion(30));
            Run("tap Shop");
            Assert.Contains("SHOP(Clone)/Promotion", Screen);
            Run("tap Buy");
            Assert.Contains("Purchase failed: unpaid", Screen);
            Run("tap OK");
            // Completing the normal_99 purchase grants nothing: the gold stays at 100 and JAPAN
            // stays locked.
            PurchaseController.instance.Buy("normal_99");
            Assert.DoesNotContain("Purchase failed", Run("screen"));
            IAPManager.CompletePurchaseForTest("normal_99");
            Assert.Equal(100, Player.Gold);
            Assert.False(PlayerManager.GetInstance().IsThemeUnlock(ThemeType.JAPAN));

            // The item rewards need the game scene's listener (PlayerManager raises them unchecked).
            Run("tap Close", "tap Play");
            // Completing the promotion grants every reward at once: 1500 coins, the JAPAN theme
            // and a lightning price below LIGH_GOLD. It also clears the current promotion.
            IAPManager.CompletePurchaseForTest("promotion_level_01");
            Assert.Equal(1600, Player.Gold);
            Assert.True(PlayerManager.GetInstance().IsThemeUnlock(ThemeType.JAPAN));
            Assert.True(PlayerManager.GetInstance().GetLighPrice() < WordCross.Common.Constants.LIGH_GOLD);
            Assert.Null(purchases.GetCurrPromotionPurchaseItem());
            Start();
            Assert.Equal(1600, Player.Gold);
            Assert.True(PlayerManager.GetInstance().IsThemeUnlock(ThemeType.JAPAN));
            // The bought offer is not generated again, even after a reload.
            Assert.Null(PurchaseManager.GetInstance().GeneratePurchaseWithPromotion(30));
        }

        // ---- promotion choice ----

        [Fact]
        public void PromotionIsChosenByLevelFirstThenByLoginDayEachOnlyOnce()
        {
            Assert.Contains("PromotionView/title: Welcome pack", PlayAt(35));
            Assert.Equal(1, Player.LoginDays);
            PurchaseManager purchases = PurchaseManager.GetInstance();
            // Index 36 yields nothing; index 30 yields the level pack once, and a second request
            // at 30 yields nothing.
            Assert.Null(purchases.GeneratePurchaseWithPromotion(36));
            Assert.Equal("promotion_level_01", purchases.GeneratePurchaseWithPromotion(30).id);
            Assert.Null(purchases.GeneratePurchaseWithPromotion(30));
            // LoginDays is set through reflection. At 15 login days a request at index 40 gives
            // the daily pack; at 16 nothing new is chosen and the daily pack stays current.
            typeof(PlayerEntity).GetProperty("LoginDays").SetValue(Player, 15);
            Assert.Equal("promotion_daily_01", purchases.GeneratePurchaseWithPromotion(40).id);
            typeof(PlayerEntity).GetProperty("LoginDays").SetValue(Player, 16);
            Assert.Null(purchases.GeneratePurchaseWithPromotion(41));
            Assert.Equal("promotion_daily_01", purchases.GetCurrPromotionPurchaseItem().id);
        }

        // ---- settings kept after restart ----

        [Fact]
        public void HomeSettingDialogSwitchesAreKeptAfterARestart()
        {
            Home();
            // Only music is switched off. After the restart music is still muted, while sound,
            // left untouched, plays and shows as on.
            Run("tap Settings", "tap Music");
            Assert.DoesNotContain("SettingPanel/Music/On", Screen);
            Assert.True(Music.instance.audioSource.mute);
            Start();
            Assert.True(Music.instance.audioSource.mute);
            Assert.False(Sound.instance.audioSource.mute);
            Run("tap Settings");
            Assert.DoesNotContain("SettingPanel/Music/On", Screen);
            Assert.Contains("SettingPanel/Sound/On: on", Screen);
        }

        // ---- DialogController flow ----

        [Fact]
        public void ReplacingADialogClosesTheCurrentOneAndTheWheelWorksAfterClose()
        {
            PlayAt(2);
            Run("tap Menu", "tap Bank");
            Assert.Contains("dialog: BANK", Screen);
            // Opening THEME from the bank closes BANK instead of stacking, so one Dialog component
            // remains under the controller.
            Run("tap Theme");
            Assert.Contains("dialog: THEME", Screen);
            Assert.DoesNotContain("BANK(Clone)", Screen);
            Assert.Single(DialogController.instance.GetComponentsInChildren<WordCross.Dialog.Dialog>());
            // After the close, swipes reach the letter wheel again and RATE fills the board.
            Run("tap Close", "swipe RATE");
            Assert.Contains("dialog: none", Screen);
            Assert.Contains("board: R A T E", Screen);
        }
    }
}
