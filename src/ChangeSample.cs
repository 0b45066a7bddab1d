/*
 * Makes a sample-name label clickable: clicking passes the sample name and this label to the
 * panel's ChangeSmpl.
 */
using UnityEngine;

public class ChangeSample:MonoBehaviour
{
    GameObject Panel;
    public string smplName;

	// Use this for initialization
	void Start ()
    {
        Panel = GameObject.Find("Panel");

        // Spaces in the label become underscores, which undoes the display form OptionsPanel gives
        // the names.
        smplName = this.GetComponent<UILabel>().text.Replace(" ", "_");
	}

    void OnClick()
    {
        Panel.GetComponent<OptionsPanel>().ChangeSmpl(smplName, gameObject);
    }
}
