/*
 * Asks the player to confirm which saved progress should replace the other: the local copy or the
 * remote copy held in the processor's Stash. LoadData reads both player and mission records. It
 * puts the side being kept in the first label pair and the other side in the second, then wires
 * the confirm button to the matching overwrite call, after which the dialog closes and scene 0
 * loads. Back returns to FBSelectProgressDialog and hands it the same processor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WordCross;
using WordCross.Dialog;
using WordCross.Entity;
using WordCross.Storage;

public class FBConfirmProgressDialog : WordCross.Dialog.Dialog {

	public Sprite localBackground;
	public Sprite facebookBackground;

	public Text level1;
	public Text coins1;
	public Text level2;
	public Text coins2;
	public Button confirmButton;
	public Image background;

	SyncDataCoroutine processor;

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// CurrMission is shown plus one, so index 0 reads "Lv.1". Gold uses the N0 format, which adds
	/// group separators and no decimals.
	/// </summary>
	public void LoadData(SyncDataCoroutine processor, bool isOverwriteWithFacebook)
	{
		this.processor = processor;

		var remoteDataSet = this.processor.Stash;

		var localPlayer = StorageManager.GetInstance().Get<PlayerEntity>(Module.PLAYER);
		var remotePlayer = remoteDataSet.Get<PlayerEntity>(Module.PLAYER);

		var localMission = StorageManager.GetInstance().Get<MissionEntity>(Module.MISSION);
		var remoteMission = remoteDataSet.Get<MissionEntity>(Module.MISSION);

		if (isOverwriteWithFacebook)
		{
			background.sprite = facebookBackground;
			level1.text = string.Format("Lv.{0}", remoteMission.CurrMission + 1);
			coins1.text = string.Format("{0:N0}", remotePlayer.Gold);

			level2.text = string.Format("Lv.{0}", localMission.CurrMission + 1);
			coins2.text = string.Format("{0:N0}", localPlayer.Gold);

			// AddListener appends, so each LoadData call on the same instance adds one more
			// handler to the button.
			confirmButton.onClick.AddListener(() =>
			{
				processor.OverwriteWithRemote();

				Close();

				ScreenFader.instance.GotoScene(0);
			});
		}
		else
		{
			background.sprite = localBackground;
			level1.text = string.Format("Lv.{0}", localMission.CurrMission + 1);
			coins1.text = string.Format("{0:N0}", localPlayer.Gold);

			level2.text = string.Format("Lv.{0}", remoteMission.CurrMission + 1);
			coins2.text = string.Format("{0:N0}", remotePlayer.Gold);

			confirmButton.onClick.AddListener(() =>
			{
				processor.OverwriteWithLocal(false);

				Close();

				ScreenFader.instance.GotoScene(0);
			});
		}
	}

	public void Back()
	{
		// REPLACE_CURRENT swaps this dialog out. The new dialog is then read back from
		// DialogController.current and cast, so the shown dialog must be an
		// FBSelectProgressDialog.
		DialogController.instance.ShowDialog(DialogType.FB_SELECT_PROGRESS, DialogShow.REPLACE_CURRENT);

		FBSelectProgressDialog selectDialog = (FBSelectProgressDialog)DialogController.instance.current;
		selectDialog.LoadData(processor);
	}

}
