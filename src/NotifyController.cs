/*
 * Schedules local reminder notifications under ids 100 to 103, following the player's notification
 * setting. When enabled, it clears and then reschedules. ResetNotification picks one random
 * daily-reward text and reuses it for every reminder it sends. It schedules ids 101 to 103 at
 * 11:30 local time on each of the next three days. It adds id 100 for today only while 11:30 is
 * still ahead and the player manager reports a daily reward for the current day. When disabled, it
 * cancels those same four ids.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;
using Random = UnityEngine.Random;

public class NotifyController : MonoBehaviour
{
    /// <summary>
    /// Daily-reward texts have no placeholders and are sent as written.
    /// </summary>
    private static string[] DAILY_REWARD_TEMPLATE =
    {
        "Time to receive 🍬your rewards🍬,click to take it!",
        "Here's a unclaimed daily reward! Is this yours?😘",
        "I have a present for you.Guess what!😏","💰I am here.Where are you 🤡"
    };

    private static string[] HINT_TEMPLATE = {"I am stuck on this level too😕Try the word {0}",
        "I have found a word when I am eating a cake🎅 Try the word {0}"
    ,"Puzzle,puzzle,puzzle.Aha,try the word {0}😝","Keep the secret😯 Try the word {0}","Let me see,em...😶 Ha,try the word {0}"};
    
    
    
    public static NotifyController instance;
    
    void Awake ()
    {
        instance = this;
    }


    public void UpdateSetting()
    {
        bool notificationsEnabled = SettingManager.GetInstance().IsNotificationEnable();

        if (notificationsEnabled)
        {
            LocalNotification.ClearNotifications();
            ResetNotification();
        }
        else
        {
            // Covers ids 100 through 103, the same range ResetNotification schedules.
            for (int i = 0; i <= 3; i++)
            {
                LocalNotification.CancelNotification(100 + i);
            }
            LocalNotification.ClearNotifications();
        }
        

    }


    public void ResetNotification()
    {
        
        
        bool hasReward = PlayerManager.GetInstance().HasDailyRewardForCurrDay();
        
        string text = DAILY_REWARD_TEMPLATE[Random.Range(0, DAILY_REWARD_TEMPLATE.Length)];
        // The local date is formatted and reparsed with "11:30:00" appended, which gives today's
        // 11:30 local time in dt.
        DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.UtcNow);
        string date = time.ToString("yyyy-MM-dd");
        string dateTime = date + " 11:30:00";
        DateTime dt =
            DateTime.ParseExact(dateTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        
        
        
        string title = "Word Happen";
        for (int i = 1; i <= 3; i++)
        {
            // The delay is counted from now, in seconds, then multiplied to milliseconds. For
            // example, at 09:00, the 11:30 slot one day ahead is 26.5 h away: 95400 s, sent as
            // 95400000.
            long timeRemain = (long)dt.AddDays(i).Subtract(time).TotalSeconds;
            Debug.Log(text+"=="+timeRemain);
            LocalNotification.SendNotification(100 + i, timeRemain * 1000, title, text, new Color32(0xff, 68, 68, 255), true, true, true, string.Empty, null, "default");
        }
        
        // Before 11:30, dt minus time is positive. After it, the same-day delay would be negative,
        // so id 100 is skipped.
        if (time.Hour<11 || (time.Hour==11 && time.Minute<30))
        {
            if (hasReward)
            {
                long timeRemain = (long)dt.Subtract(time).TotalSeconds;
                Debug.Log(text+"=="+timeRemain);
                LocalNotification.SendNotification(100, timeRemain * 1000, title, text, new Color32(0xff, 68, 68, 255), true, true, true, string.Empty, null, "default");    
            }
        }
     
    }
}
