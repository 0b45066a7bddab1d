/*
 * Turns hotkeys and touches into Down, Stay and Up messages on target objects. A new touch also
 * raises Click, which hides the options panel. Rebinding works in steps: KeyHandler raises
 * ChangeHotkey, EditMode stores the slot, the next key event in OnGUI replaces that hotkey, and
 * ChangeLabel sends its new text back. Escape quits unless the options panel is open, in which
 * case it hides the panel.
 */
using UnityEngine;

public class InputHandler:MonoBehaviour
{
    /// <summary>
    /// Parallel to keysTargets: pressing hotkeys[i] sends messages to keysTargets[i].
    /// </summary>
    public KeyCode[] hotkeys;
    public GameObject[] keysTargets;
    GameObject target;
    bool editMode = false;
    int index;

    public delegate void ClickDelegate();
    public delegate void HotKeyChanger(int index);
    public delegate void KeyLabelChanger(string name);
    public static event KeyLabelChanger ChangeLabel;

    public static event ClickDelegate Click;

    void OnEnable()
    {
        KeyHandler.ChangeHotkey += EditMode;
    }

    void OnDisable()
    {
        KeyHandler.ChangeHotkey -= EditMode;
    }

    void Start()
    {
    }

    public string GiveLabelToKey(int index)
    {
        // A key outside the digit row keeps its enum name, e.g. KeyCode.Q gives "Q".
        if (hotkeys[index] < KeyCode.Alpha0 || hotkeys[index] > KeyCode.Alpha9)
            return hotkeys[index].ToString();
        
        string lbl = hotkeys[index].ToString();
        // Digit key names are "Alpha" plus the digit, so Alpha7 gives "7".
        lbl = lbl.Substring(5, 1);

        return lbl;
    }

    /// <summary>
    /// Subscribed to KeyHandler.ChangeHotkey in OnEnable; i is the slot of the label that was
    /// pressed.
    /// </summary>
    void EditMode(int i)
    {
        editMode = true;
        index = i;
    }

    /// <summary>
    /// In edit mode the next key event becomes hotkeys[index] and its label is raised.
    /// </summary>
    void OnGUI()
    {
        if (editMode && Event.current.isKey)
        {
            // editMode is cleared at once, so only the first key event after the press is taken.
            hotkeys[index] = Event.current.keyCode;
            editMode = false;
            // Only KeyHandler labels waiting after their own press are subscribed, and each
            // unsubscribes on receipt.
            ChangeLabel(GiveLabelToKey(index));
        }
    }

    void Update()
    {
        // A hotkey does to its target what a touch does.
        for (int i = 0; i < hotkeys.Length; i++)
        {
            // GetKeyDown and GetKeyUp each fire once per press and release, mirroring the touch
            // Began and Ended messages.
            if (Input.GetKeyDown(hotkeys[i]))
                keysTargets[i].SendMessage("Down", SendMessageOptions.DontRequireReceiver);
            if (Input.GetKeyUp(hotkeys[i]))
                keysTargets[i].SendMessage("Up", SendMessageOptions.DontRequireReceiver);
        }

        if (Input.touchCount > 0)
        {

            foreach (Touch touch in Input.touches)
            {
                // Each touch casts a ray from the main camera, so only objects with colliders
                // receive messages.
                Ray ray = Camera.main.ScreenPointToRay(touch.position);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    target = hit.transform.gameObject;

                    if (touch.phase == TouchPhase.Began)
                    {
                        // Click is raised before Down: a touch outside the panel starts hiding it,
                        // while a drum that is held reopens it later through its own timer.
                        if (target.tag != "OptionsPanel")
                            Click();
                        target.SendMessage("Down", SendMessageOptions.DontRequireReceiver);
                    }
                    // Stay is sent on every frame the touch moves or rests on the object.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        target.SendMessage("Stay", SendMessageOptions.DontRequireReceiver);

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        target.SendMessage("Up", SendMessageOptions.DontRequireReceiver);
                }
            }

        }

        // The panel's state flag is true only once it has fully slid in; until then Escape quits.
        if (Input.GetKey(KeyCode.Escape))
            if (!GameObject.Find("Panel").GetComponent<OptionsPanel>().state)
                Application.Quit();
            else
                GameObject.Find("Panel").GetComponent<OptionsPanel>().Hide();
    }
}
