/*
 * Loads the "main" scene on click or when Escape is pressed.
 */
using UnityEngine;

public class ToDrumsBtn : MonoBehaviour
{
    void OnClick()
    {
        Application.LoadLevel("main");
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        Application.LoadLevel("main");
	}
}
