/*
 * Keeps music and sound volumes in static properties saved to PlayerPrefs, and raises events
 * whenever they change. Each volume has a slider and a mute button. The memory keys hold -1 when
 * not muted, or the volume saved at mute. A flag lets the slider change made by muting keep that
 * saved value, while any other change clears it. PlayAwake fires 0.2 seconds after Start.
 */
using UnityEngine;

public class SettingsControl : MonoBehaviour {

    public GameObject PanelSet;
    public UIButton[] openBtns;

    public UIButton SndBtn;
    public UIButton MusicBtn;

    public UISlider SoundSlider;
    public UISlider MusicSlider;
    
    private bool openPanel;

    private bool soundBool;

    private bool musicBool;

    private static float musicMemory;

    private static float soundMemory;

    void Awake() {
        // Missing memory keys start at -1, meaning not muted.
        if (PlayerPrefs.HasKey("musicMemory"))
        {
			musicMemory = PlayerPrefs.GetFloat("musicMemory");
		}
        else {
			PlayerPrefs.SetFloat("musicMemory", -1);
            musicMemory = PlayerPrefs.GetFloat("musicMemory");
		}
        if (PlayerPrefs.HasKey("soundMemory"))
        {
			soundMemory = PlayerPrefs.GetFloat("soundMemory");
		}
        else {
			PlayerPrefs.SetFloat("soundMemory", -1);
		    soundMemory = PlayerPrefs.GetFloat("soundMemory");
		}

        // A saved memory means the game was left muted, so the next slider change must not erase
        // it.
        if (PlayerPrefs.GetFloat("soundMemory") != -1)
        {        
            soundBool = true;
        } else{ 
            soundBool = false;
        }

		if (PlayerPrefs.GetFloat("musicMemory") != -1)
		{        
			musicBool = true;
		} else{ 
			musicBool = false;
		}

        // Volumes default to 0.5; assigning through the setters also raises the change events and
        // saves.
        if (PlayerPrefs.HasKey("Music"))
        {
			MusicValue = PlayerPrefs.GetFloat("Music");
            Debug.Log(PlayerPrefs.GetFloat("Music"));
		}
        else {
			PlayerPrefs.SetFloat("Music", 0.5f);
		    MusicValue = PlayerPrefs.GetFloat("Music");
		}
        if (PlayerPrefs.HasKey("Sound"))
        {
			SoundValue = PlayerPrefs.GetFloat("Sound");
		    Debug.Log(PlayerPrefs.GetFloat("Sound"));
		}
        else {
			PlayerPrefs.SetFloat("Sound", 0.5f);
		    SoundValue = PlayerPrefs.GetFloat("Sound");
		}


        // The slider handlers are only added in Start, so setting the sliders here does not reach
        // them.
        MusicSlider.value = MusicValue;
        SoundSlider.value = SoundValue;
    }
	void Start () {
        for (int i = 0; i < openBtns.Length; i++)
        {
            EventDelegate.Add(openBtns[i].onClick, OpenPanel);
        }

        // Unless this change came from muting, the saved mute volume is dropped. A mute-driven
        // change only clears the flag, so the saved value stays.
        EventDelegate.Add(SoundSlider.onChange, delegate() {
            SoundValue = SoundSlider.value;

            if (!soundBool) {
                Debug.Log("!soundBool");
                PlayerPrefs.SetFloat("soundMemory", -1);
            }
            else if (soundBool) {
                soundBool = false;
                Debug.Log("soundBool");
            }
            
        });
		EventDelegate.Add(MusicSlider.onChange, delegate() {
			MusicValue = MusicSlider.value;
			
			if (!musicBool) {
				Debug.Log("!soundBool");
				PlayerPrefs.SetFloat("musicMemory", -1);
			}
			else if (musicBool) {
				musicBool = false;
				Debug.Log("musicBool");
			}
			
		});
        // Mute case: volume 0.7 is saved to soundMemory and the slider goes to 0; the change only
        // clears the flag. Pressing again restores 0.7 and sets the memory back to -1.
        EventDelegate.Add(SndBtn.onClick, delegate() {
            if (PlayerPrefs.GetFloat("soundMemory") == -1)
            {
                soundBool = true;
                PlayerPrefs.SetFloat("soundMemory", SoundValue);
                SoundSlider.value = 0;
            }
            else
            {
                SoundSlider.value = PlayerPrefs.GetFloat("soundMemory");
                PlayerPrefs.SetFloat("soundMemory", -1);
            }

        });
        EventDelegate.Add(MusicBtn.onClick, delegate() {
			if (PlayerPrefs.GetFloat("musicMemory") == -1)
			{
				musicBool = true;
				PlayerPrefs.SetFloat("musicMemory", MusicValue);
				MusicSlider.value = 0;
			}
			else
			{
				MusicSlider.value = PlayerPrefs.GetFloat("musicMemory");
				PlayerPrefs.SetFloat("musicMemory", -1);
			}
            
		});


        Invoke("FuncPlayAwake", 0.2f);
        
	}

    void FuncPlayAwake() {
        if (PlayAwake != null)
        {
            PlayAwake();
        }
    }

    void OpenPanel() {

        // openPanel starts false, so the first click always activates the panel, whatever state it
        // started in.
        if (openPanel)
        {
            PanelSet.SetActive(false);
        }
        else {
            PanelSet.SetActive(true);
        }

        openPanel = !openPanel;
    }

    void ClearPlayerPrefs() {
        // Only the volume keys are removed, so the next Awake restores the 0.5 defaults but keeps
        // the mute memories.
        PlayerPrefs.DeleteKey("Music");
        PlayerPrefs.DeleteKey("Sound");
    }

    public delegate void MethodPlay();
    public static event MethodPlay PlayAwake;

    public delegate void MethodVolume(float value);
    public static event MethodVolume OnChangeMusic;
    public static event MethodVolume OnChangeSound;



    /// <summary>
    /// Setting the value raises OnChangeMusic, then saves it.
    /// </summary>
    public static float MusicValue {
        get{
            return MusicTemp;
        }
        set{
            MusicTemp = value;
            Debug.Log(MusicTemp);
            if (OnChangeMusic != null)
            {
                OnChangeMusic(MusicTemp);
            }
            PlayerPrefs.SetFloat("Music", MusicTemp);
        }
    }
    public static float SoundValue{
        get {
            return SoundTemp;
        }
        set {
            SoundTemp = value;
            Debug.Log(SoundTemp);
            if (OnChangeSound != null)
            {
                OnChangeSound(SoundTemp);
            }
            PlayerPrefs.SetFloat("Sound", SoundTemp);
        }
    }

    /// <summary>
    /// Static events outlive scene objects, so this removes every handler, including ones from
    /// destroyed objects.
    /// </summary>
    public static void ClearEvent() {
        OnChangeMusic = null;
        OnChangeSound = null;
        PlayAwake = null;
    }


    private static float MusicTemp;
    private static float SoundTemp;
    private static int PictureTemp;
}
