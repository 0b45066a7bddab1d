/*
 * Shows the assigned name on its label when the object starts.
 */
using UnityEngine;

public class NameBehaviour : MonoBehaviour {
    public GameObject Label;

    public string name;

    void Start() {
        Label.GetComponent<UILabel>().text = name;
    }

    void OnClick()
    {
    }
}
