/*
 * Shows the local progress and the remotely stashed progress side by side so the player can pick
 * one. LoadData stores the processor and fills the level and gold labels from the local
 * StorageManager records and from processor.Stash. The two button handlers replace this dialog
 * with FBConfirmProgressDialog, passing the same processor and a flag: false keeps the local data
 * and true takes the remote data.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Dialog;
using WordCross.Entity;
using WordCross.Storage;

public class FBSelectProgressDialog : WordCross.Dialog.Dialog {

	public Text localLevel;
	public Text localCoins;
	public Button localButton;

	public Text facebookLevel;
	public Text facebookCoins;
	public Button facebookButton;

	SyncDataCoroutine processor;

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Must run before either Show method, because both forward the processor stored here.
	/// </summary>
	public void LoadData(SyncDataCoroutine processor)
	{
		this.processor = processor;

		//load local data
		var localPlayer = StorageManager.GetInstance().Get<PlayerEntity>(Module.PLAYER);
		var remotePlayer = this.processor.Stash.Get<PlayerEntity>(Module.PLAYER);

		var localMission = StorageManager.GetInstance().Get<MissionEntity>(Module.MISSION);
		var remoteMission = this.processor.Stash.Get<MissionEntity>(Module.MISSION);

		// Levels display one above CurrMission, so a stored 4 shows as Lv.5.
		localLevel.text = string.Format("Lv.{0}", localMission.CurrMission + 1);
		localCoins.text = string.Format("{0:N0}", localPlayer.Gold);

		facebookLevel.text = string.Format("Lv.{0}", remoteMission.CurrMission + 1);
		facebookCoins.text = string.Format("{0:N0}", remotePlayer.Gold);
	}

	public void ShowConfirmProgressWithLocalData()
	{
		DialogController.instance.ShowDialog(DialogType.FB_CONFIRM_PROGRESS, DialogShow.REPLACE_CURRENT);
		FBConfirmProgressDialog confirmDialog = (FBConfirmProgressDialog)DialogController.instance.current;
		confirmDialog.LoadData(processor, false);
	}

	public void ShowConfirmProgressWithFacebookData()
	{
		DialogController.instance.ShowDialog(DialogType.FB_CONFIRM_PROGRESS, DialogShow.REPLACE_CURRENT);
		FBConfirmProgressDialog confirmDialog = (FBConfirmProgressDialog)DialogController.instance.current;
		confirmDialog.LoadData(processor, true);
	}

}
