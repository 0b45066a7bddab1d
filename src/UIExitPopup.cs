/*
 * Exit dialog that stretches its background over the first UI root. While open, it holds an empty
 * back action; Close pops it, reverses the scale tween and destroys itself when done.
 */
using UnityEngine;

public class UIExitPopup : MonoBehaviour {

	public UIButton	mYes;
	public UIButton	mNo;
	
	public UIToggle mShowOffer;
	public UIButton mBackgroud;

	// Use this for initialization
	void Start () {
		mBackgroud.GetComponent<UIWidget>().SetAnchor(UIRoot.list[0].transform);
		
		// The empty action makes the back button do nothing while the dialog is open.
		BackButton.AddAction(delegate(){});
	}
	
	public void Close(){
		OnCancel();
	}
	
	void OnCancel() {
		TweenScale scaler = GetComponent<TweenScale>();
		GameObject go = gameObject;
		EventDelegate.Add(scaler.onFinished, delegate(){
			Destroy(go);
		});
		BackButton.RemoveLastAction();
		scaler.PlayReverse();
	}
}
