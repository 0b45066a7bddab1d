/*
 * A hotkey label: on Start it places itself below the top of the screen according to its index,
 * shows its key's text from InputHandler, and hides behind the "Back" widget. EditHotkeys events
 * raise it above or drop it below Back. Pressing it raises ChangeHotkey and waits for one
 * ChangeLabel reply with the new key text.
 */
using UnityEngine;

public class KeyHandler : MonoBehaviour
{

    public int index;
    int keySize;
    Vector3 position;
    string text;

    void Start()
    {
        keySize = gameObject.GetComponent<UIWidget>().height;

        position.x = Screen.width;
        position.y = Screen.height;

        // Labels stack downward by slot, e.g. height 40 and index 2 give y = Screen.height - 120.
        position.y -= ((index + 1) * keySize);


        transform.localPosition = position;
        text = GameObject.Find("InputHandler").GetComponent<InputHandler>().GiveLabelToKey(index);


        gameObject.GetComponent<UILabel>().text = text;
        Hide();
    }

    void OnEnable()
    {
        EditHotkeys.Show += Show;
        EditHotkeys.Hide += Hide;
    }

    void OnDisable()
    {
        EditHotkeys.Show -= Show;
        EditHotkeys.Hide -= Hide;
    }

    void Down()
    {
        // It subscribes before raising ChangeHotkey; the reply only comes later, when
        // InputHandler's OnGUI sees a key.
        StartWaitingForKey();
        ChangeHotkey(index);
    }

    public static event InputHandler.HotKeyChanger ChangeHotkey;


    void StartWaitingForKey()
    {
        InputHandler.ChangeLabel += ChangeLabel;
    }

    void StopWaiting()
    {
        InputHandler.ChangeLabel -= ChangeLabel;
    }

    void ChangeLabel(string name)
    {
        gameObject.GetComponent<UILabel>().text = name;
        // Unsubscribing after one reply keeps later rebinds of other slots from renaming this
        // label.
        StopWaiting();
    }

    void Hide()
    {
        // Setting depth one below Back draws the label behind it; Show puts it one above.
        gameObject.GetComponent<UIWidget>().depth = GameObject.Find("Back").GetComponent<UIWidget>().depth-1;
    }

    void Show()
    {
        gameObject.GetComponent<UIWidget>().depth = GameObject.Find("Back").GetComponent<UIWidget>().depth+1;
    }
}
