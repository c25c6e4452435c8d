/*
 * Game model enums for cell state, deductions, rewards and word submission results.
 */
namespace WordCross.Model
{
    public enum CellState
    {
        NORMAL, HINT, COMPLETE
    }

    public enum DeductType
    {
        COIN, HINT_COUNT, LIGH_COUNT, DICT_COUNT
    }

    public enum RewardType
    {
        COIN, COIN_AD, HINT_FREE_COUNT, DICT_FREE_COUNT, LIGH_FREE_COUNT,
        HINT_HALF_TIME, DICT_HALF_TIME, LIGH_HALF_TIME,
        LIGH_UNLOCK, NO_ADS, SKIN, BANK, DRAW_BANK
    }

    /// <summary>
    /// EMPTY is 0, so an unset SubmitResultStatus reads as EMPTY rather than as a result.
    /// </summary>
    public enum SubmitResultStatus
    {
        EMPTY, CORRECT, WRONG, EXISTED, HIDDEN_EXISTED, HIDDEN_CORRECT
    }
}
