/*
 * Holds the in-app product identifiers as compile-time string constants, so callers use a named
 * field instead of repeating a literal.
 */
namespace EasyMobile
{    
    /// <summary>
    /// Each field's value is its name without the Product_ prefix; const values are inlined at
    /// compile time, so a changed value only reaches code that is rebuilt.
    /// </summary>
    public static class EM_IAPConstants
    {
        /// <summary>
        /// Eight first promotion products, numbered 01 to 08.
        /// </summary>
        public const string Product_promotion_first_01 = "promotion_first_01";
        public const string Product_promotion_first_02 = "promotion_first_02";
        public const string Product_promotion_first_03 = "promotion_first_03";
        public const string Product_promotion_first_04 = "promotion_first_04";
        public const string Product_promotion_first_05 = "promotion_first_05";
        public const string Product_promotion_first_06 = "promotion_first_06";
        public const string Product_promotion_first_07 = "promotion_first_07";
        public const string Product_promotion_first_08 = "promotion_first_08";
        /// <summary>
        /// Eight daily promotion products, numbered 01 to 08.
        /// </summary>
        public const string Product_promotion_daily_01 = "promotion_daily_01";
        public const string Product_promotion_daily_02 = "promotion_daily_02";
        public const string Product_promotion_daily_03 = "promotion_daily_03";
        public const string Product_promotion_daily_04 = "promotion_daily_04";
        public const string Product_promotion_daily_05 = "promotion_daily_05";
        public const string Product_promotion_daily_06 = "promotion_daily_06";
        public const string Product_promotion_daily_07 = "promotion_daily_07";
        public const string Product_promotion_daily_08 = "promotion_daily_08";
        /// <summary>
        /// Level numbering starts at 00, giving four products from 00 to 03.
        /// </summary>
        public const string Product_promotion_level_00 = "promotion_level_00";
        public const string Product_promotion_level_01 = "promotion_level_01";
        public const string Product_promotion_level_02 = "promotion_level_02";
        public const string Product_promotion_level_03 = "promotion_level_03";
        /// <summary>
        /// The pig group has two products, numbered 01 and 03.
        /// </summary>
        public const string Product_pig_01 = "pig_01";
        public const string Product_pig_03 = "pig_03";
        /// <summary>
        /// Six normal products, numbered 01 to 06.
        /// </summary>
        public const string Product_normal_01 = "normal_01";
        public const string Product_normal_02 = "normal_02";
        public const string Product_normal_03 = "normal_03";
        public const string Product_normal_04 = "normal_04";
        public const string Product_normal_05 = "normal_05";
        public const string Product_normal_06 = "normal_06";
    }
}
