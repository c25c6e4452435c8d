/*
 * Drives the game through the GameTest host with text commands such as taps, swipes and drags,
 * then checks the rendered screen text, the URLs the player opened, the scheduled notifications
 * and what the game writes to standard error. Facebook accounts come from a JSON user table given
 * to Users before Start. Several tests pass a separate directory under Dir to Start to act as
 * another device with its own storage. Logged captures the error output of one step at a time, so
 * each assertion sees only that step's output.
 */
using System;
using System.IO;
using System.Linq;
using WordCross.Common;
using WordCross.Controller;
using WordCross.Model;
using WordCross.Storage;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>Rate, Facebook sign-in and sync, friends, reminders, share, how to play, guides and ads, played through the host.</summary>
    public class SocialTests : GameTest
    {
        /// <summary>Ann (u1) and Bob (u2) are friends; login names who signs in.</summary>
        internal static string Fb(string login) =>
            "{\"login\":\"" + login + "\",\"users\":{\"u1\":{\"name\":\"Ann\",\"friends\":[\"u2\"]},\"u2\":{\"name\":\"Bob\",\"friends\":[\"u1\"]}}}";

        /// <summary>What the game logs (Debug.Log: the ad, share and Facebook stand-ins) while play runs.</summary>
        internal static string Logged(Action play)
        {
            var log = new StringWriter();
            // The current error writer is kept so it can be put back once the action finishes.
            TextWriter old = Console.Error;
            Console.SetError(log);
            // Restoring the writer in finally means later output no longer goes into this
            // StringWriter, even when play throws; the exception still reaches the test.
            try { play(); } finally { Console.SetError(old); }
            return log.ToString();
        }

        /// <summary>
        /// A five-star rating opens a store URL. The coin count stays at 350 on a second rating, so
        /// the reward is paid only once. Three stars replace RateNow with Feedback.
        /// </summary>
        [Fact]
        public void FiveStarsOpenTheStoreAndPayOnceFewerOpenFeedback()
        {
            PlayAt(1);
            Run("tap Menu", "tap RateGame", "tap Star5", "tap Sure", "tap RateNow");
            Assert.StartsWith("market://details?id=", Assert.Single(StandIns.Player.OpenedUrls));
            Assert.Contains("coinText: 350", Screen);
            // Rating again still opens the store, which brings the URL count to two, yet the coins
            // stay at 350.
            Run("tap Menu", "tap RateGame", "tap Sure", "tap RateNow");
            Assert.Equal(2, StandIns.Player.OpenedUrls.Count);
            Assert.Contains("coinText: 350", Screen);
            Run("tap Menu", "tap RateGame", "tap Star3", "tap Sure");
            Assert.Contains("[Feedback]", Screen);
            Assert.DoesNotContain("[RateNow]", Screen);
            // Only the Feedback tap is wrapped, so the log holds just that step's share text,
            // which starts with Constants.address.
            string log = Logged(() => Run("tap Feedback"));
            Assert.Contains("Thank you for your feedback!", Screen);
            Assert.Contains("[Share] text '" + Constants.address, log);
            // Feedback goes out as a share, not a URL, so the count stays at two.
            Assert.Equal(2, StandIns.Player.OpenedUrls.Count);
        }

        [Fact]
        public void FacebookSignInPaysOnceIsRestoredAndAnotherDeviceTakesTheAccountProgress()
        {
            // The user table is set before Start, so this session signs in as u1 (Ann).
            Users(Fb("u1"));
            Start();
            Run("swipe CAT", "swipe ACT", "tap NextLevel");
            // After level 1 is finished, restarting reports +200 coins. Signing in then brings the
            // balance to 300 and removes the home Facebook button. Another restart keeps both, so
            // the sign-in reward is kept in storage and paid once.
            Assert.Contains("+200 coins", Start());
            Run("tap Facebook");
            Assert.Contains("coinText: 300", Screen);
            Assert.DoesNotContain("Home/Facebook", Screen);
            string again = Start();
            Assert.DoesNotContain("Home/Facebook", again);
            Assert.Contains("coinText: 300", again);
            Assert.True(AccountManager.GetInstance().Logined());

            // A fresh directory under Dir opens at level 1. Signing in there offers a choice
            // between local Lv.1 and the account's Lv.2, and choosing the account takes its 300
            // coins and level 2.
            string other = Path.Combine(Dir, "device2");
            Assert.Contains("LEVEL 1", Start(other));
            Run("tap Menu", "tap FacebookLogin");
            Assert.Contains("dialog: FB_SELECT_PROGRESS", Screen);
            Assert.Contains("localLevel: Lv.1", Screen);
            Assert.Contains("facebookLevel: Lv.2", Screen);
            Run("tap UseFacebook", "tap Confirm");
            Assert.Contains("coinText: 300", Screen);
            Assert.Contains("LEVEL 2", Run("tap Play"));
        }

        [Fact]
        public void RankPanelListsFriendsWithSelfAndTheResultShowsTheNearestNeighbour()
        {
            // Ann has three friends. {0} is replaced by string Replace with the login id, because
            // string.Format would fail on the JSON braces.
            string users = "{\"login\":\"{0}\",\"users\":{\"u1\":{\"name\":\"Ann\",\"friends\":[\"u2\",\"u3\",\"u4\"]},"
                + "\"u2\":{\"name\":\"Bob\",\"friends\":[\"u1\"]},\"u3\":{\"name\":\"Cid\",\"friends\":[\"u1\"]},"
                + "\"u4\":{\"name\":\"Dan\",\"friends\":[\"u1\"]}}}"; // Dan has never played
            // Bob and Cid each play on their own directory, advancing 2 and 4 levels, then restart
            // and sign in so their progress belongs to their accounts.
            foreach (var (login, levels) in new[] { ("u2", 2), ("u3", 4) })
            {
                Users(users.Replace("{0}", login));
                string device = Path.Combine(Dir, login);
                Start(device);
                Advance(levels);
                Start(device);
                Run("tap Facebook");
            }
            Users(users.Replace("{0}", "u1"));
            Start();
            Run("swipe CAT", "swipe ACT", "tap NextLevel", "tap Menu", "tap FacebookLogin", "tap Menu", "tap RANK");
            // Ann, having finished level 1, sees the friends ordered by level. Cid is first at 5
            // (1 + 4), then Bob at 3, then herself, and Dan last at 1 because he never played.
            Assert.Matches("(?s)nameText: Cid.*Level.<size=40>5</size>.*nameText: Bob.*nameText: Ann.*nameText: Dan.*Level.<size=40>1</size>", Screen);
            Start();
            Run("tap Rank"); // the home screen, before any level is loaded
            // Opened from the home screen, the panel still includes Ann, listed at level 2.
            Assert.Matches("(?s)nameText: Cid.*nameText: Bob.*nameText: Ann.*Level.<size=40>2</size>", Screen);
            Run("tap Close", "tap Play", "swipe DOG", "swipe GOD");
            // On the level result the panel puts Ann in mePosition and Bob, her nearest neighbour
            // in the ranking, in rpPosition.
            Assert.Contains("mePosition/RankPlayer(Clone)/name: Ann", Screen);
            Assert.Contains("rpPosition/RankPlayer(Clone)/name: Bob", Screen);
        }

        [Fact]
        public void RemindersAreScheduledAtStartForTheNextDaysAndClearedWhenSwitchedOff()
        {
            PlayAt(1);
            // Ids above 100 select the daily reminders, 101 to 103. Consecutive delays differ by
            // one day, 86,400,000 ms, give or take a second.
            var days = LocalNotification.Scheduled.Where(n => n.Id > 100).OrderBy(n => n.Id).ToList();
            Assert.Equal(new[] { 101, 102, 103 }, days.Select(n => n.Id));
            Assert.InRange(days[1].DelayMs - days[0].DelayMs, 86399000, 86401000);
            Assert.All(days, n => Assert.False(string.IsNullOrEmpty(n.Message)));
            Run("tap Menu");
            Assert.Contains("Notification/On", Screen);
            Run("tap Notification");
            Assert.DoesNotContain("Notification/On", Screen);
            // Switching reminders off empties the whole schedule, not just the daily ids.
            Assert.Empty(LocalNotification.Scheduled);
        }

        [Fact]
        public void ShareInviteContactAndFacebookReachTheirServices()
        {
            PlayAt(1);
            // Each button is checked only through its log line: a screenshot share, a contact
            // text, an app request and a shared store link.
            string log = Logged(() => Run("tap Menu", "tap AskFriends", "tap ContactUs", "tap FacebookInvite", "tap FacebookShare"));
            Assert.Contains("[Share] screenshot snapshot", log);
            // The contact text places the device id followed by an underscore between
            // Constants.address and Constants.subject.
            Assert.Contains("[Share] text '" + Constants.address + "\nPlease don't delete the important info below!\n "
                + StorageManager.GetInstance().GetDeviceId() + "_' subject '" + Constants.subject, log);
            Assert.Contains("[Facebook] app request", log);
            Assert.Contains("[Facebook] share link https://play.google.com/store/apps/details?id=", log);
        }

        [Fact]
        public void HowToPlayPagesSnapWhenADragEnds()
        {
            PlayAt(1);
            Run("tap Menu", "tap HowtoPlay");
            Assert.Contains("dialog: HOWTOPLAY", Screen);
            Assert.Contains("Page1:", Screen);
            // A drag of -900 moves one page forward and 700 moves back one. After a drag ends only
            // a single page is rendered, and -5000 stops at Page6, the last one.
            Run("drag Pages -900");
            Assert.Contains("Page2:", Screen);
            Assert.DoesNotContain("Page1:", Screen);
            Assert.DoesNotContain("Page3:", Screen);
            Run("drag Pages 700");
            Assert.Contains("Page1:", Screen);
            Assert.DoesNotContain("Page2:", Screen);
            Run("drag Pages -5000"); // pulled past the last page
            Assert.Contains("Page6:", Screen);
        }

        [Fact]
        public void GuidesShowWhenDueAndOnlyOnce()
        {
            // Each guide shows when it first becomes due and never again. The marked-word tip goes
            // after the first word, the bonus tip appears on AT, and the level 2 hint tip stays
            // away after dismissal and a restart.
            Assert.Contains("marked word", Start());
            Run("swipe CAT");
            Assert.DoesNotContain("marked word", Screen);
            Run("swipe AT");
            Assert.Contains("A bonus word!", Screen);
            Run("swipe ACT", "tap NextLevel");
            Assert.Contains("The hint button", Screen);
            Run("tap GuideText");
            Assert.DoesNotContain("GuideText/text", Screen);
            Start();
            Assert.DoesNotContain("GuideText/text", Run("tap Play"));
            Assert.Contains("Choose a word to reveal", PlayAt(3));
            // With the DICT guide marked finished directly, level 11 shows no guide, while level
            // 12 offers the no-ads tip.
            PlayerManager.GetInstance().MarkGuideFinished(GuideType.DICT);
            Assert.DoesNotContain("GuideText/text", PlayAt(11));
            Assert.Contains("Tired of ads?", PlayAt(12));
        }

        [Fact]
        public void BannerAndEveryOtherInterstitialUntilNoAds()
        {
            // Play up to level 24 logs a banner and an interstitial. Finishing the next level logs
            // the banner without an interstitial, which shows interstitials alternating between
            // levels.
            string log = Logged(() => PlayAt(24));
            Assert.Contains("[Ads] banner shown", log);
            Assert.Contains("[Ads] interstitial ad shown", log);
            log = Logged(() => Run("tap CloseMenu", "swipe CAT", "swipe ACT", "tap NextLevel"));
            Assert.Contains("LEVEL 26", Screen);
            Assert.Contains("[Ads] banner shown", log);
            Assert.DoesNotContain("interstitial", log);
            log = Logged(() =>
            {
                // After DrawNoAds the banner is hidden, and neither a banner nor an interstitial
                // is shown on the next level.
                PlayerManager.GetInstance().DrawNoAds();
                Run("swipe DOG", "swipe GOD", "tap NextLevel");
            });
            Assert.Contains("LEVEL 27", Screen);
            Assert.Contains("[Ads] banner hidden", log);
            Assert.DoesNotContain("banner shown", log);
            Assert.DoesNotContain("interstitial", log);
        }
    }
}
