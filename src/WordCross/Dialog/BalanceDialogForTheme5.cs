namespace WordCross.Dialog
{
    /// <summary>
    /// Result dialog of chapter 15; beside the chapter progress it shows the friends ranked next to
    /// the player (SetRankData).
    /// </summary>
    public class BalanceDialogForTheme5 : BalanceDialog2
    {
        public override void ReloadData(int level, int score, int levelOfChapter, int chapter)
        {
            base.ReloadData(level, score, levelOfChapter, chapter);
            SetRankData();
        }
    }
}
