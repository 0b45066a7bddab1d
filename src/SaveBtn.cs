/*
 * On press, saves playBtn's clip as a WAV file through SaveWav on the main camera; on release,
 * hides the button until the next recording ends.
 */
using UnityEngine;

public class SaveBtn : MonoBehaviour {

    public AudioSource playBtn;
	
    void OnPress(bool _press)
    {
        if (_press)
        {
            // Saving runs as a coroutine, so this call returns before the file is written.
            Camera.main.GetComponent<SaveWav>().Save(playBtn.clip);
        }
        else
            gameObject.SetActive(false);
    }
}
