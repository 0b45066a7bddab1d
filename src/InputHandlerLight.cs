/*
 * Quits the application on any frame in which Escape is held.
 */
using UnityEngine;

public class InputHandlerLight : MonoBehaviour
{
    public KeyCode[] hotkeys;
    public GameObject[] keysTargets;

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
            Application.Quit();
    }
}
