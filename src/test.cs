/*
 * Wires two buttons for a quick check: the first logs a fixed message, and the second calls a
 * method that logs another.
 */
using UnityEngine;

public class test : MonoBehaviour {

	public GameObject Button1;
	public GameObject Button2;

	void Start () {
		EventDelegate.Add(Button1.GetComponent<UIButton>().onClick, delegate() {
			Debug.Log("test");
		});
		EventDelegate.Add(Button2.GetComponent<UIButton>().onClick, delegate() {
			MyFunc();
		});
	}

	void MyFunc() {
		Debug.Log("Button2");
	}
}
