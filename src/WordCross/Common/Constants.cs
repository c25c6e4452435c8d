namespace WordCross.Common
{
    /// <summary>
    /// Game numbers: starting values, item prices, rewards, bank marks and chapter sizes.
    /// </summary>
    public static class Constants
    {
        // A new player starts at mission index 0, the first level.
        public const int START_MISSION_INDEX = 0;
        public const int INIT_GOLD = 100;

        // Item prices in coins; a half-price buff halves them, rounding down.
        public const int HINT_GOLD = 25;
        public const int DICT_GOLD = 50;
        public const int LIGH_GOLD = 75;

        public const int ADS_REWARD = 20;
        public const int HIDE_REWARD_GOLD = 20;

        // The bank runs 0..500; the pig can be broken from 250 and is full at 500.
        public const int BANK_LIMIT_MIN = 250;
        public const int BANK_LIMIT_MAX = 500;

        // Mission index of the first star reward.
        public const int INIT_STARBUF_MISSION_INDEX = 4;

        // Levels per chapter; chapters past the table use the last size.
        public static readonly int[] CHAPTERS = { 4, 6, 8, 10 };

        // Text and subject of the contact message.
        public const string address = "Please tell us about your question or idea, and we will answer as soon as we can.";
        public const string subject = "Word puzzle feedback";
    }
}
