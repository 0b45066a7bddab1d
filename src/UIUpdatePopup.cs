/*
 * Progress dialog: stretches a fade over the first UI root, centres a back panel that takes koef
 * of the fade's width, shows messages and spins an indicator. An empty back action blocks the back
 * button until it closes. Close shows the final message, hides the bar and dismisses the dialog
 * after 1.2 seconds.
 */
using UnityEngine;

public class UIUpdatePopup : MonoBehaviour
{
	
	public UILabel mMessage;
	public TweenRotation progress;
	public GameObject mFade;
	public GameObject progressBar;
	public GameObject back;
	public float koef;


	void Start () {
		mFade.GetComponent<UIWidget>().SetAnchor(UIRoot.list[0].transform);
		
		Debug.Log(koef);
		// Values below 0.1 become 0.65.
		if(koef < 0.1f){
			koef = 0.65f;
		}
		back.GetComponent<UIWidget>().SetAnchor(mFade);
		// Anchors at (1-koef)/2 and 1-(1-koef)/2 centre the panel; koef 0.4 gives 0.3 and 0.7.
		back.GetComponent<UIWidget>().leftAnchor.relative = (1-koef)/2;
		back.GetComponent<UIWidget>().rightAnchor.relative = 1 - (1-koef)/2;
		
		Debug.Log((int)(koef*mFade.GetComponent<UIWidget>().width));

		try{
			BackButton.AddAction(delegate(){});	
		} catch(System.NullReferenceException e) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button object. Exception has occurred when trying to access it");
		}
	}

	public void SetMessage (string text) {
		mMessage.text = text;
	}
	
	public void SetProgressSpinTime (float time) {
		// Duration is the inverse of speed: 0.5 gives a 2-second turn, and zero gives infinity.
		progress.duration = 1.0f/time;
	}

	public void HideBar () {
		progressBar.SetActive(false);
	}

	public void Close (string endMsg) {
		SetMessage(endMsg);
		HideBar();
		Invoke("OnCancel", 1.2f);
	}
	
	void OnCancel() {
		TweenScale scaler = GetComponent<TweenScale>();
		GameObject go = gameObject;
		EventDelegate.Add(scaler.onFinished, delegate(){
			Destroy(go);
		});
		scaler.PlayReverse();

		try{
			BackButton.RemoveLastAction();
		}catch(System.NullReferenceException e){
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button object. Exception has occurred when trying to access it");
		}
	}
}
