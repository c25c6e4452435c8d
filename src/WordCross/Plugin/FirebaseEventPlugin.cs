/*
 * Turns game actions (currency earned or spent, a level finished, a sign-in) into Firebase
 * Analytics events; each call builds its parameters and logs at once, with no shared state and no
 * required call order.
 */
using Firebase.Analytics;

namespace WordCross.Plugin
{
    /// <summary>
    /// Analytics events; each method logs one event with its parameters. Levels are sent
    /// one-based.
    /// </summary>
    public static class FirebaseEventPlugin
    {
        /// <summary>
        /// A null sourceParam goes out as an empty string, so the event always carries
        /// source_param; source is sent by its enum name.
        /// </summary>
        public static void EarnVirtualCurrency(int missionId, string currency, int value, EventEarnSource source, string sourceParam)
        {
            FirebaseAnalytics.LogEvent("earn_virtual_currency",
                new Parameter("level", missionId + 1),
                new Parameter("virtual_currency_name", currency),
                new Parameter("value", value),
                new Parameter("source", source.ToString()),
                new Parameter("source_param", sourceParam ?? string.Empty));
        }

        /// <summary>
        /// Unlike the earn event, source_param here is a number and is logged as a numeric
        /// parameter.
        /// </summary>
        public static void SpendVirtualCurrency(int missionId, string currency, int value, EventSpendSource source, int sourceParam)
        {
            FirebaseAnalytics.LogEvent("spend_virtual_currency",
                new Parameter("level", missionId + 1),
                new Parameter("virtual_currency_name", currency),
                new Parameter("value", value),
                new Parameter("source", source.ToString()),
                new Parameter("source_param", sourceParam));
        }

        public static void LevelUp(int missionId)
        {
            FirebaseAnalytics.LogEvent("level_up", new Parameter("level", missionId + 1));
        }

        public static void FacebookLogin(int missionId)
        {
            // Both sign-in kinds use the event name login and differ only in the method parameter,
            // facebook here and device below.
            FirebaseAnalytics.LogEvent("login", new Parameter("method", "facebook"), new Parameter("level", missionId + 1));
        }

        public static void NormalLogin(int missionId)
        {
            FirebaseAnalytics.LogEvent("login", new Parameter("method", "device"), new Parameter("level", missionId + 1));
        }
    }
}
