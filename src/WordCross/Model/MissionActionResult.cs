/*
 * Carries the outcome of a mission action as one object: a submit status, the affected cells,
 * star-buff rewards paired with cell positions, and a list of combo values. Static factory methods
 * fill these fields for each kind of outcome, and StarbufCellPosition supplies the
 * reward-and-position pairs.
 */
using System.Collections.Generic;
using Toybox.Common;

namespace WordCross.Model
{
    public class MissionActionResult
    {
        public List<int> combos;
        public List<MissionCell> cells;
        public List<StarbufCellPosition> starbufs;
        public SubmitResultStatus status;

        /// <summary>
        /// Wraps the single cell in a new one-element list, while starbufs and combos keep the
        /// caller's own list references rather than copies.
        /// </summary>
        public static MissionActionResult ValueOfHint(SubmitResultStatus status, MissionCell cell,
            List<StarbufCellPosition> starbufs, List<int> combos)
        {
            var v = new MissionActionResult {status = status};

            v.cells = new List<MissionCell> {cell};
            v.starbufs = starbufs;
            v.combos = combos;

            return v;
        }

        /// <summary>
        /// Stores all three lists by reference, so later changes the caller makes to them show
        /// through this result.
        /// </summary>
        public static MissionActionResult ValueOfLigh(SubmitResultStatus status, List<MissionCell> cells,
            List<StarbufCellPosition> starbufs, List<int> combos)
        {
            return new MissionActionResult
            {
                status = status,
                cells = cells,
                starbufs = starbufs,
                combos = combos
            };
        }

        public static MissionActionResult ValueOfAnswerHiddenWord(List<MissionCell> cells,
            SubmitResultStatus status, List<int> combos)
        {
            return new MissionActionResult
            {
                cells = new List<MissionCell>(), status = status,
                combos = combos
            };
        }

        /// <summary>
        /// Fixes the status to WRONG and builds fresh empty lists on every call, so each
        /// wrong-answer result has non-null lists that no other result shares.
        /// </summary>
        public static MissionActionResult ValueOfAnswerWrong()
        {
            return new MissionActionResult
            {
                cells = new List<MissionCell>(), status = SubmitResultStatus.WRONG,
                combos = new List<int>(),
                starbufs = new List<StarbufCellPosition>()
            };
        }

        public static MissionActionResult ValueOfAnswerCorrect(List<MissionCell> cells,
            List<StarbufCellPosition> starbufs, List<int> combos)
        {
            return new MissionActionResult
            {
                cells = cells, status = SubmitResultStatus.CORRECT, combos = combos,
                starbufs = starbufs
            };
        }

        /// <summary>
        /// Same shape as the wrong-answer result, but with EXISTED status.
        /// </summary>
        public static MissionActionResult ValueOfExistedWord()
        {
            return new MissionActionResult
            {
                cells = new List<MissionCell>(), status = SubmitResultStatus.EXISTED,
                combos = new List<int>(),
                starbufs = new List<StarbufCellPosition>()
            };
        }
    }

    /// <summary>
    /// Pairs a reward item with a cell position; both fields are public and can be reassigned after
    /// construction.
    /// </summary>
    public class StarbufCellPosition
    {
        public RewardItem starbufReward;
        public CellPosition cellPosition;
        public StarbufCellPosition(RewardItem starbufReward, CellPosition cellPosition)
        {
            this.starbufReward = starbufReward;
            this.cellPosition = cellPosition;
        }
    }
}
