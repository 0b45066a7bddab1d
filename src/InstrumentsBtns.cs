/*
 * A toggle button that swaps its sprite and mutes or unmutes its own AudioSource.
 */
using UnityEngine;

public class InstrumentsBtns : MonoBehaviour
{
    bool state = false;
    public string spriteOn;
    public string spriteOff;
    public float _volume;
   

    void OnClick()
    {
        Down();
    }

    void Down()
    {
        // state starts false, so the first click shows spriteOn and unmutes the source.
        state = !state;
        if (state)
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOn;
            Debug.Log(SettingsControl.SoundValue);
           gameObject.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOff;
           gameObject.GetComponent<AudioSource>().mute=true;
        }
    }
}
