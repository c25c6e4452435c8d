/*
 * Checks sync between device and account against the server JSON file, sign-in expiry, reminder
 * scheduling across time zones, and when ads start. Srv and Modules parse the server file fresh on
 * each call, so every assert sees the latest write. A second device folder is used to test the
 * choice between account and local progress. The reminder test moves the process time zone through
 * TZ and restores it in a finally block; the ad tests read log output captured during PlayAt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using WordCross.Common;
using WordCross.Controller;
using WordCross.Model;
using Xunit;

namespace WordCross.Tests
{
    /// <summary>The social rules: sync choice, server copies, sign-in restore, reminder times, ads gating.</summary>
    public class SocialRuleTests : GameTest
    {
        JObject Srv() => JObject.Parse(File.ReadAllText(Server));

        /// <summary>
        /// The saved modules of one user, such as mission and player, under
        /// users.&lt;id&gt;.modules.
        /// </summary>
        JToken Modules(string id) => Srv()["users"][id]["modules"];

        /// <summary>
        /// A second device folder in the same test directory; it shares the server and sign-in
        /// users files.
        /// </summary>
        string Device2 => Path.Combine(Dir, "device2");

        // Ann signs in on the first device at level 2 (coins 300 with the sign-in reward).
        void AccountAtLevelTwo()
        {
            Users(SocialTests.Fb("u1"));
            Start();
            // CAT and ACT finish level 1, then the sign-in starts from the menu.
            Run("swipe CAT", "swipe ACT", "tap NextLevel", "tap Menu", "tap FacebookLogin");
        }

        // ---------- sync choice ----------

        [Fact]
        public void SignInWithoutAccountDataUploadsTheLocalProgress()
        {
            AccountAtLevelTwo();
            // The server maps sign-in id u1 to account uid-u1. That record holds this device's id
            // and the local progress: level index 1 and 300 coins.
            Assert.Equal("uid-u1", (string)Srv()["userIds"]["u1"]);
            Assert.Equal(AccountManager.GetDeviceId(), (string)Srv()["users"]["uid-u1"]["Id"]);
            JToken account = Modules("uid-u1");
            Assert.Equal(1, (int)account["mission"]["CurrMission"]);
            Assert.Equal(300, (int)account["player"]["Gold"]);
            Assert.Equal("u1", (string)account["player"]["facebookId"]);
        }

        [Fact]
        public void ChosenAccountProgressStaysAfterRestartAndLaterProgressGoesToTheAccount()
        {
            AccountAtLevelTwo();
            Start(Device2);
            // UseFacebook takes the account copy over the new device's local progress.
            Run("tap Menu", "tap FacebookLogin", "tap UseFacebook", "tap Confirm");
            Assert.Contains("coinText: 300", Start(Device2));
            Assert.Contains("LEVEL 2", Run("tap Play"));
            Run("swipe DOG", "swipe GOD", "tap NextLevel");
            // Progress made on the second device is written to the account record.
            Assert.Equal(2, (int)Modules("uid-u1")["mission"]["CurrMission"]);
        }

        [Fact]
        public void KeepingLocalProgressOverwritesTheAccountCopy()
        {
            AccountAtLevelTwo();
            Start(Device2);
            Run("tap Menu", "tap FacebookLogin", "tap UseLocal");
            // The choice shows local level 1 next to account level 2.
            Assert.Contains("level1: Lv.1", Screen);
            Assert.Contains("level2: Lv.2", Screen);
            Run("tap Confirm");
            Assert.Contains("LEVEL 1", Screen);
            // The account copy is replaced by the local progress and now records the second
            // device's id.
            Assert.Equal(0, (int)Modules("uid-u1")["mission"]["CurrMission"]);
            Assert.Equal(AccountManager.GetDeviceId(), (string)Srv()["users"]["uid-u1"]["Id"]);
        }

        // ---------- server copies ----------

        [Fact]
        public void ProgressIsWrittenToTheServerUnderTheDevice()
        {
            // Without a sign-in, progress is stored on the server as a user keyed by the device
            // id.
            Start();
            Run("swipe CAT", "swipe ACT", "tap NextLevel");
            string device = AccountManager.GetDeviceId();
            Assert.Equal(device, (string)Srv()["users"][device]["Id"]);
            Assert.Equal(1, (int)Modules(device)["mission"]["CurrMission"]);
        }

        [Fact]
        public void ATempCopyOnTheServerIsAppliedAtStartThenCleared()
        {
            Start();
            Run("swipe CAT", "swipe ACT", "tap NextLevel");
            string device = AccountManager.GetDeviceId();
            JObject s = Srv();
            // DeepClone copies the device's record, so the edits land only in the temp entry.
            JToken temp = s["users"][device].DeepClone();
            temp["modules"]["player"]["Gold"] = 777;
            temp["modules"]["mission"]["CurrMission"] = 4;
            s["temps"] = new JObject { [device] = temp };
            File.WriteAllText(Server, s.ToString());

            Assert.Contains("coinText: 777", Start());
            // Start applied the temp copy, removed it from the server and wrote its values into
            // the user record.
            Assert.Null(Srv().SelectToken("temps." + device));
            Assert.Equal(777, (int)Modules(device)["player"]["Gold"]);
            // A second start, with no temp left, keeps 777 coins and resumes at index 4, LEVEL 5.
            Assert.Contains("coinText: 777", Start());
            Assert.Contains("LEVEL 5", Run("tap Play"));
        }

        // ---------- sign-in restore ----------

        static void ExpireSignIn()
        {
            // Sets the saved account's expiry to 0, so it counts as expired at the next start.
            Account account = Prefs.Load<Account>("account");
            account.expire = 0;
            Prefs.Save("account", account);
        }

        [Fact]
        public void AnExpiredSignInIsRefreshedWithTheFacebookTokenAndDroppedWithoutIt()
        {
            AccountAtLevelTwo();
            ExpireSignIn();
            // While the sign-in token remains, start renews the account without showing the
            // sign-in button.
            Assert.DoesNotContain("Home/Facebook", Start());
            Assert.True(AccountManager.GetInstance().Logined());
            Assert.False(Prefs.Load<Account>("account").IsExpire());

            ExpireSignIn();
            // Logging out drops the token, so the next start ends the sign-in but keeps the local
            // 300 coins.
            Facebook.Unity.FB.LogOut();
            Assert.Contains("Home/Facebook", Start());
            Assert.False(AccountManager.GetInstance().Logined());
            Assert.Contains("coinText: 300", Screen);
        }

        // ---------- reminder times ----------

        // Moves the local time zone so that it is now hour:xx here.
        static void LocalHour(int hour)
        {
            // Offset in hours from UTC, folded into -9..14. For a target of 15 at 10 UTC it is 5,
            // giving Etc/GMT-5 (UTC+5, as Etc names flip the sign). For a result of 20 it becomes
            // -4, giving Etc/GMT+4.
            int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
            if (offset > 14) offset -= 24;
            Zone("Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
        }

        // TimeZone.CurrentTimeZone (the game's clock) keeps its first zone: it is dropped with the cached data.
        static void Zone(string tz)
        {
            // Setting TZ and clearing TimeZoneInfo's cache makes DateTime.Now follow the new zone.
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
            // Every static non-public field of type TimeZone is nulled, so the next read builds
            // the zone from TZ again.
            foreach (FieldInfo f in typeof(TimeZone).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.FieldType == typeof(TimeZone)) f.SetValue(null, null);
        }

        // Each id 100 + d is due at 11:30 local, d days from today.
        static void AssertDue(params int[] ids)
        {
            DateTime now = DateTime.Now;
            Assert.Equal(ids, LocalNotification.Scheduled.Select(n => n.Id).OrderBy(i => i));
            foreach (LocalNotification.Notification n in LocalNotification.Scheduled)
            {
                // Seconds from now until 11:30 on day Id-100; the delay may be up to one second
                // early or a minute late. For example, at 08:00 id 100 is due in 12600 s.
                double due = (now.Date.AddDays(n.Id - 100).AddHours(11.5) - now).TotalSeconds;
                Assert.InRange(n.DelayMs / 1000.0, due - 1, due + 60);
            }
        }

        [Fact]
        public void RemindersAreDueAtHalfPastElevenAndTodayOnlyBeforeItWithTheRewardUnclaimed()
        {
            // Keeps the original TZ so the finally block can restore it for later tests.
            string zone = Environment.GetEnvironmentVariable("TZ");
            try
            {
                PlayAt(1);
                Run("tap Menu");
                // At 15:00 today's 11:30 has passed, so only the next three days are due.
                LocalHour(15);
                // Turning notifications off and on again reschedules them with the current clock.
                Run("tap Notification", "tap Notification");
                AssertDue(101, 102, 103);
                // At 08:00 today's 11:30 is still ahead and the reward is unclaimed, so id 100 is
                // scheduled too.
                LocalHour(8);
                Run("tap Notification", "tap Notification");
                AssertDue(100, 101, 102, 103);
                // Once today's reward is drawn, today's reminder is left out again.
                PlayerManager.GetInstance().DrawDailyReward();
                Run("tap Notification", "tap Notification");
                AssertDue(101, 102, 103);
            }
            finally
            {
                Zone(zone);
            }
        }

        // ---------- ads gating ----------

        [Fact]
        public void TheBannerStartsAtLevelThirteenWithItsSpaceAndInterstitialsAtTwentyFive()
        {
            // Logged captures log output during the call. Index 11 is level 12, one level below
            // the banner.
            string log = SocialTests.Logged(() => PlayAt(11));
            Assert.DoesNotContain("banner shown", log);
            // Without a banner the bottom panel reserves no space; with it, offsetMin.y is 80.
            Assert.Equal(0, MainController.instance.bottom.offsetMin.y);
            log = SocialTests.Logged(() => PlayAt(12));
            Assert.Contains("[Ads] banner shown", log);
            Assert.Equal(80, MainController.instance.bottom.offsetMin.y);
            // Index 22 is level 23, still below interstitials.
            log = SocialTests.Logged(() => PlayAt(22));
            Assert.DoesNotContain("interstitial", log);
        }

        [Fact]
        public void APlayerWithoutAdsSeesNoneFromTheStart()
        {
            Start();
            // Drawing no-ads before level 25 keeps the banner and interstitials off and leaves the
            // bottom at 0.
            PlayerManager.GetInstance().DrawNoAds();
            string log = SocialTests.Logged(() => PlayAt(24));
            Assert.DoesNotContain("banner shown", log);
            Assert.DoesNotContain("interstitial", log);
            Assert.Equal(0, MainController.instance.bottom.offsetMin.y);
        }
    }
}
