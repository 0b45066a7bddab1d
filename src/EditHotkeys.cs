/*
 * A label that toggles between two texts and raises the static Show or Hide event, which every
 * KeyHandler hotkey label listens to. On Awake it creates one hotkey label per InputHandler
 * hotkey.
 */
using UnityEngine;

public class EditHotkeys : MonoBehaviour
{
    bool state = false;


    public GameObject HotkeyLblPrefab;

    GameObject TempHotkey;
    int keysAmount;
    string[] text = new string[2];
    float KeySize ;

    public delegate void KeysController();
    public static event KeysController Hide;
    public static event KeysController Show;

    void Awake()
    {
        text[0] = text[1] = gameObject.GetComponent<UILabel>().text;
        CreateHotkeysLabels();
    }

    /// <summary>
    /// Reached by SendMessage("Down") from InputHandler, on a touch or a hotkey.
    /// </summary>
    void Down(){
        if (state)
        {
            gameObject.GetComponent<UILabel>().text = text[0];
            Hide();
        }
        else
        {
            gameObject.GetComponent<UILabel>().text = text[1];
            Show();
        }

        // state flips after the event, so the next press raises the other one.
        state=!state;
    }

    void CreateHotkeysLabels()
    {
        keysAmount = GameObject.Find("InputHandler").GetComponent<InputHandler>().hotkeys.Length;

        if(keysAmount>0)
        {
            for(int i=0;i<keysAmount;i++)
            {
               TempHotkey =  (GameObject)Instantiate(HotkeyLblPrefab);
               // index ties each label to its hotkey slot, which KeyHandler uses for its position,
               // its text and rebinding.
               TempHotkey.GetComponent<KeyHandler>().index = i;
               TempHotkey.GetComponent<UIWidget>().width =(int) KeySize;
            }
        }
    }
}
