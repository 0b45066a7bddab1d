/*
 * Pairs a name with an NGUI button in an inspector-editable record, and keeps an array of these
 * records on a behaviour that walks it at start.
 */
using UnityEngine;

[System.Serializable] public class AnaliticalObject{
	public string name;
	public UIButton button;
}
public class AnaliticsManager : MonoBehaviour {
	public AnaliticalObject[] buttons;

	// Use this for initialization
	void Start () {
		if(buttons.Length > 0)
		{
			try{
				foreach (AnaliticalObject ao in buttons) {
				}
			}catch(System.NullReferenceException e){
				Debug.LogWarning("MAD TEMPLATE WARNING: Analitics Manager couldn't find buttons obj");
			}
		}
	}
}
