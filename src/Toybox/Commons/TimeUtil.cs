using System;

namespace Toybox.Commons
{
    /// <summary>
    /// Unix seconds in UTC.
    /// </summary>
    public static class TimeUtil
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long CurrentTimeSeconds()
        {
            return (long)DateTime.UtcNow.Subtract(Epoch).TotalSeconds;
        }

        public static DateTime ParseDateTime(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }

        /// <summary>
        /// True when the time falls on today's UTC date.
        /// </summary>
        public static bool IsSameDay(long seconds)
        {
            return ParseDateTime(seconds).Date == DateTime.UtcNow.Date;
        }

        /// <summary>
        /// Countdown text: 3725 gives "01:02:05"; a negative time shows as "00:00:00".
        /// </summary>
        public static string ParseLefttimeWithSecond(int seconds)
        {
            TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
