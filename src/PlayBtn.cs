/*
 * Toggles playback of its own AudioSource and swaps the sprite. It works against RecBtn: turning
 * one on raises an event that turns the other off.
 */
using UnityEngine;

public class PlayBtn : MonoBehaviour
{

    public static event BtnHandler.OnBtnDelegate OnPlayBtn;
    bool state = false;
    public string spriteOff;
    public string spriteOn;

    void OnEnable()
    {
        RecBtn.OnRecBtn += TurnOff;
    }

    void OnDisable()
    {
        RecBtn.OnRecBtn -= TurnOff;
    }

    void OnClick()
    {
        Down();
    }

    void Down()
    {
        state = !state;
        if (state)
        {
            // The event is raised before playback starts, so a running recording is stopped first.
            OnPlayBtn();
            gameObject.GetComponent<UISprite>().spriteName = spriteOn;
            gameObject.GetComponent<AudioSource>().Play();
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOff;
            gameObject.GetComponent<AudioSource>().Stop();
        }
    }

    void TurnOff()
    {
        // TurnOff only acts when the button is on, so the other button's event never starts
        // playback.
        if (state)
            Down();
    }
}
