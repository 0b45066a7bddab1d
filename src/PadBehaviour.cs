/*
 * A step pad that each click turns on or off, swapping its sprite. On each step, a pad that is on
 * plays its header's sound, and a pad that is off shows a time sprite, which Stop then clears.
 */
using UnityEngine;

public class PadBehaviour : MonoBehaviour
{
    private bool state;
    private static Color colorOn = new Color(240.0f / 255f, 180.0f / 255f, 134.0f / 255f);
    public string spriteOff;
    public string spriteOn;

    public GameObject head;

    void OnClick()
    {
        state = !state;

        if (state)
        {
            GetComponent<UISprite>().spriteName = spriteOn;
        }
        else
            GetComponent<UISprite>().spriteName = spriteOff;
    }

    public void Play()
    {
        if (state) {
            // Volume is read at every play, so slider changes apply from the next step.
            head.GetComponent<AudioSource>().volume = SettingsControl.SoundValue;
            head.GetComponent<AudioSource>().Play();
        }
        else {
            GetComponent<UISprite>().spriteName = "Sequence_Time";
        }
    }

    public void Stop() {
        if (!state){
            GetComponent<UISprite>().spriteName = "Sequence_off";
        }
    }
}
