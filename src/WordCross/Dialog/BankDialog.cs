using WordCross.Model;

namespace WordCross.Dialog
{
    /// <summary>
    /// Shows the player's bank in its BankPanel; the panel's pig buttons buy pig_01 and pig_03.
    /// </summary>
    public class BankDialog : Dialog
    {
        public BankPanel bankPanel;

        protected override void Start()
        {
            base.Start();
            bankPanel.ReloadData(PlayerManager.GetInstance().GetPlayer().Bank);
        }
    }
}
