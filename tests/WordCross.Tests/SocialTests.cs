using System;
using System.IO;
using System.Linq;
using WordCross.Common;
using WordCross.Controller;
using WordCross.Model;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>Jobs 17-24: rate, Facebook sign-in and sync, friends, reminders, share, how to play, guides, ads.</summary>
    public class SocialTests : GameTest
    {
        /// <summary>Ann (u1) and Bob (u2) are friends; login names who signs in.</summary>
        internal static string Fb(string login) =>
            "{\"login\":\"" + login + "\",\"users\":{\"u1\":{\"name\":\"Ann\",\"friends\":[\"u2\"]},\"u2\":{\"name\":\"Bob\",\"friends\":[\"u1\"]}}}";

        /// <summary>What the game logs (Debug.Log: the ad, share and Facebook stand-ins) while play runs.</summary>
        internal static string Logged(Action play)
        {
            var log = new StringWriter();
            TextWriter old = Console.Error;
            Console.SetError(log);
            try { play(); } finally { Console.SetError(old); }
            return log.ToString();
        }

        [Fact]
        public void FiveStarsOpenTheStoreAndPayOnceFewerOpenFeedback()
        {
            PlayAt(1);
            Run("tap Menu", "tap RateGame", "tap Star5", "tap Sure", "tap RateNow");
            Assert.StartsWith("market://details?id=", Assert.Single(StandIns.Player.OpenedUrls));
            Assert.Contains("coinText: 350", Screen);
            Run("tap Menu", "tap RateGame", "tap Sure", "tap RateNow");
            Assert.Equal(2, StandIns.Player.OpenedUrls.Count);
            Assert.Contains("coinText: 350", Screen);
            Run("tap Menu", "tap RateGame", "tap Star3", "tap Sure");
            Assert.Contains("[Feedback]", Screen);
            Assert.DoesNotContain("[RateNow]", Screen);
            string log = Logged(() => Run("tap Feedback"));
            Assert.Contains("Thank you for your feedback!", Screen);
            Assert.Contains("[Share] text '" + Constants.address, log);
            Assert.Equal(2, StandIns.Player.OpenedUrls.Count);
        }

        [Fact]
        public void FacebookSignInPaysOnceIsRestoredAndAnotherDeviceTakesTheAccountProgress()
        {
            Users(Fb("u1"));
            Start();
            Run("swipe CAT", "swipe ACT", "tap NextLevel");
            Assert.Contains("+200 coins", Start());
            Run("tap Facebook");
            Assert.Contains("coinText: 300", Screen);
            Assert.DoesNotContain("Home/Facebook", Screen);
            string again = Start();
            Assert.DoesNotContain("Home/Facebook", again);
            Assert.Contains("coinText: 300", again);
            Assert.True(AccountManager.GetInstance().Logined());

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
        public void RankPanelListsFriendsWithSelfAndTheResultShowsTheNeighbour()
        {
            Users(Fb("u2"));
            string bob = Path.Combine(Dir, "bob");
            Start(bob);
            Advance(2);
            Start(bob);
            Run("tap Facebook");
            Users(Fb("u1"));
            Start();
            Run("tap Menu", "tap FacebookLogin", "tap Menu", "tap RANK");
            int b = Screen.IndexOf("nameText: Bob"), a = Screen.IndexOf("nameText: Ann");
            Assert.True(b >= 0 && a > b, Screen);
            Assert.Contains("scoreText: Level.<size=40>3</size>", Screen);
            Run("tap CloseMenu", "swipe CAT", "swipe ACT");
            Assert.Contains("mePosition/RankPlayer(Clone)/name: Ann", Screen);
            Assert.Contains("rpPosition/RankPlayer(Clone)/name: Bob", Screen);
        }

        [Fact]
        public void RemindersAreScheduledForTheNextDaysAndClearedWhenSwitchedOff()
        {
            PlayAt(1);
            Run("tap Menu", "tap Notification", "tap Notification");
            Assert.Contains("Notification/On", Screen);
            var days = LocalNotification.Scheduled.Where(n => n.Id > 100).OrderBy(n => n.Id).ToList();
            Assert.Equal(new[] { 101, 102, 103 }, days.Select(n => n.Id));
            Assert.InRange(days[1].DelayMs - days[0].DelayMs, 86399000, 86401000);
            Assert.All(days, n => Assert.False(string.IsNullOrEmpty(n.Message)));
            Run("tap Notification");
            Assert.DoesNotContain("Notification/On", Screen);
            Assert.Empty(LocalNotification.Scheduled);
        }

        [Fact]
        public void ShareInviteContactAndFacebookReachTheirServices()
        {
            PlayAt(1);
            string log = Logged(() => Run("tap Menu", "tap AskFriends", "tap ContactUs", "tap FacebookInvite", "tap FacebookShare"));
            Assert.Contains("[Share] screenshot snapshot", log);
            Assert.Contains("[Share] text '" + Constants.address + "' subject '" + Constants.subject, log);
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
            Run("drag Pages -900");
            Assert.Contains("Page2:", Screen);
            Assert.DoesNotContain("Page1:", Screen);
            Assert.DoesNotContain("Page3:", Screen);
            Run("drag Pages 700");
            Assert.Contains("Page1:", Screen);
            Assert.DoesNotContain("Page2:", Screen);
        }

        [Fact]
        public void GuidesShowWhenDueAndOnlyOnce()
        {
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
            PlayerManager.GetInstance().MarkGuideFinished(GuideType.DICT);
            Assert.DoesNotContain("GuideText/text", PlayAt(11));
            Assert.Contains("Tired of ads?", PlayAt(12));
        }

        [Fact]
        public void BannerAndEveryOtherInterstitialUntilNoAds()
        {
            string log = Logged(() => PlayAt(24));
            Assert.Contains("[Ads] banner shown", log);
            Assert.Contains("[Ads] interstitial ad shown", log);
            log = Logged(() => Run("tap CloseMenu", "swipe CAT", "swipe ACT", "tap NextLevel"));
            Assert.Contains("LEVEL 26", Screen);
            Assert.Contains("[Ads] banner shown", log);
            Assert.DoesNotContain("interstitial", log);
            log = Logged(() =>
            {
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
