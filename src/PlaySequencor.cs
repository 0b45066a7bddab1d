/*
 * Toggles its sprite and starts or stops the Sequensor on the given object.
 */
using UnityEngine;

public class PlaySequencor : MonoBehaviour
{
    bool state = false;
    public string spriteOff;
    public string spriteOn;
    public GameObject Sequencor;

    void OnClick()
    {

        state = !state;
        if (state)
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOn;
            Sequencor.GetComponent<Sequensor>().Play();
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = spriteOff;
            Sequencor.GetComponent<Sequensor>().Stop();
        }
    }

    public void TurnOff()
    {
        // Reuses OnClick only while running, so TurnOff never starts playback.
        if (state)
            this.OnClick();
    }
}
