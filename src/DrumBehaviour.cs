/*
 * Plays this drum's clip through a pool of child AudioSources, so quick repeated hits overlap
 * instead of cutting each other off. A press (touch or hotkey) hides the options panel and plays
 * the clip. Holding longer than 1.5 seconds opens the panel for this drum.
 */
using UnityEngine;

public class DrumBehaviour : MonoBehaviour
{
    bool state = false;
    float timer = 0;
    public GameObject Panel;
    static float pressLimit = 2.3f;
    public AudioSource[] ASource;
    public static int valueArray = 5;
    public AudioClip aclip;
    public int num_source;

	// Use this for initialization
	void Start ()
    {
        // The pool has valueArray sources, each on its own child object created here.
        ASource=new AudioSource[valueArray];
        for (int i = 0; i < ASource.Length; i++)
        {
            GameObject SoundPlayer = new GameObject("SoundPlayer");
            SoundPlayer.transform.SetParent(this.gameObject.transform);
            ASource[i ]= SoundPlayer.AddComponent<AudioSource>();
        }
        // aclip starts as this object's own clip; OptionsPanel.ChangeSmpl later replaces it.
        aclip = this.GetComponent<AudioSource>().clip;
        

	}

    void OnPress(bool press)
    {
        if (press)
        {
            Down();
        } 
        else
        {
            Up();
        }
    }

    void Down()
    {
        timer = 0;
        state = true;
        Panel.GetComponent<OptionsPanel>().Hide();
        Debug.Log("Down");

        // Round robin over the pool: with 5 sources the index goes 1, 2, 3, 4, 0, 1..., so the
        // first hit uses source 1.
        if (num_source < (valueArray - 1))

            num_source++;
        else
            num_source = 0;

        // Volume is read on every hit, so a settings change applies to the next hit.
        ASource[num_source].volume = SettingsControl.SoundValue;
        ASource[num_source].PlayOneShot(aclip);
    }

    void Up()
    {
        state = false;
        timer = 0;

    }

    void Update()
    {
        if (state)
        {
            timer += Time.deltaTime;

            // Calling Up resets the timer and state, so one long hold opens the panel only once.
            if (timer > 1.5f)
            {
                Panel.GetComponent<OptionsPanel>().Show(this.gameObject);
                Up();
            }
        }
    }
}
