/*
 * Toggles recording through AudioListenerRecorder on "Main Camera". Turning on raises OnRecBtn,
 * which stops PlayBtn, starts recording and hides the save button. Turning off stops recording,
 * which builds the clip, and shows the save button again.
 */
using UnityEngine;

public class RecBtn : MonoBehaviour
{
    public static event BtnHandler.OnBtnDelegate OnRecBtn;
    bool state = false;
    public string spriteOff;
    public string spriteOn;
    public GameObject saveBtn;

    void OnEnable()
    {
        PlayBtn.OnPlayBtn += TurnOff;
    }

    void OnDisable()
    {
        PlayBtn.OnPlayBtn -= TurnOff;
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
            // Raised first so that playback is switched off before the recorder clears its buffer.
            OnRecBtn();
            gameObject.GetComponent<UISprite>().spriteName = spriteOn;
            GameObject.Find("Main Camera").GetComponent<AudioListenerRecorder>().StartRecording();
            saveBtn.SetActive(false);
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOff;
            GameObject.Find("Main Camera").GetComponent<AudioListenerRecorder>().StopRecording();
            // The save button reappears only after StopRecording has set the recorded clip.
            saveBtn.SetActive(true);
        }
    }

    void TurnOff()
    {
        if (state)
            Down();
    }
}
