/*
 * Calls SettingsControl.ClearEvent and then loads the "sequencor" scene when clicked.
 */
using UnityEngine;

public class ToSequencor : MonoBehaviour {

    void OnClick()
    {
        SettingsControl.ClearEvent();
        Application.LoadLevel("sequencor");
    }
}
