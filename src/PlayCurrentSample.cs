/*
 * Asks the parent's OptionsPanel to play the selected drum's current sample.
 */
using UnityEngine;

public class PlayCurrentSample : MonoBehaviour {

    void OnClick()
    {
        transform.parent.GetComponent<OptionsPanel>().PlayCurrentSmpl();
    }
}
