/*
 * Drives two optional popups based on AlraTec checks. Start fills blank statuses, limits the width
 * factor and spawns the update dialog. It then subscribes to AlraTec's ChangeStatus and
 * EndShowStatus events, which set the dialog's message and spin speed and close it with the last
 * status. When the exit popup is enabled, opening the exit dialog becomes the back action.
 */
using UnityEngine;

public class InterstitialManager : MonoBehaviour {

	public GameObject 		updateDialogPrefab;
	public GameObject		exitDialogPrefab;
	public GameObject		dialogRoot;

	private UIUpdatePopup uDialog;
	private UIExitPopup eDialog;

	public string[] 		statuses = new string[4];


	public float windowWidthKoef = 0.40f;
	public static bool uShown = false;
	public static bool uShowRightNow;


	void Start () {
		if(statuses.Length > 4){
			Debug.LogWarning("MAD TEMPLATE WARNING: not recommended to use more than 3 statuses");
		}

		// Blank entries become Loading and the last becomes Complete; four blanks give Loading,
		// Loading, Loading, Complete.
		for(int i = 0; i < statuses.Length; i++)
		{
			if(string.IsNullOrEmpty(statuses[i])){
				if(i != statuses.Length - 1){
					statuses[i] = "Loading";
				}else{
					statuses[i] = "Complete";
				}
			}
		}
		if(AlraTec.AlraTec.isShowStartPopup()&updateDialogPrefab)
		{
			// Values outside the open range 0 to 1 fall back to 0.40.
			if(windowWidthKoef <= 0 | windowWidthKoef >= 1){
				windowWidthKoef = 0.40f;
			}

			uDialog = dialogRoot.AddChild(updateDialogPrefab).GetComponent<UIUpdatePopup>();
			uDialog.koef = windowWidthKoef;

			AlraTec.AlraTec.ChangeStatus += ChangeUpdateStatus;
			AlraTec.AlraTec.EndShowStatus += EndStatus;

			AlraTec.AlraTec.SetStatus(statuses, true);
			// Shows the first status at once, with spin speed 0.5.
			ChangeUpdateStatus(statuses[0], 0.5f);
		}
		if(AlraTec.AlraTec.isShowExitPopup()&exitDialogPrefab){
			// Pushed onto the back stack, so pressing back on this scene opens the exit dialog.
			BackButton.AddAction(delegate() {
				ShowExitDialog();
			});
		}
	}

	private void ChangeUpdateStatus( string name, float velosity) {
		uDialog.SetMessage(name);
		uDialog.SetProgressSpinTime(velosity);
	}
	
	private void EndStatus () {
		uDialog.Close(statuses[statuses.Length-1]);
	}
	
	public void ShowExitDialog(){
		if(exitDialogPrefab)
		{
			eDialog = dialogRoot.AddChild(exitDialogPrefab).GetComponent<UIExitPopup>();
			// No closes the dialog, first calling ShowExitInterstitials(false) when the offer
			// toggle is on. Yes calls ShowExitInterstitials(true) when the toggle is on, and
			// otherwise quits.
			EventDelegate.Add(eDialog.mNo.onClick, delegate() {
				if(eDialog.mShowOffer.value){
					AlraTec.AlraTec.ShowExitInterstitials(false);
					eDialog.Close();
				}else{
					eDialog.Close();
				}
			});
			EventDelegate.Add(eDialog.mYes.onClick, delegate() {
				if(eDialog.mShowOffer.value){
					AlraTec.AlraTec.ShowExitInterstitials(true);
				}else{
					Application.Quit();
				}
			});
		}
	}
}
