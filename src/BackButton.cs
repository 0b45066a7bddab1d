/*
 * Keeps a static stack of back actions that every instance and the popups share; popups push with
 * AddAction and pop with RemoveLastAction. Escape or the assigned back button runs the top action
 * without popping it. Loading the menu scene resets the stack to a single quit action. StartScene
 * pushes an action that pops itself and reloads the current level, then loads the target scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackButton : MonoBehaviour {

	public UIButton uIButtonBack;
	public UIButton[] uIbuttonsStartScene;
	public string[] sceneNames; 

	private const int menuScene = 1;
	private const bool logEvents = true;

	public delegate void Action();
	private static List<Action> onBackPressed = null;
	private static bool wasCalled = false;

	void Awake() {
		// Only the menu scene resets the stack, so entries pushed by StartScene survive loads into
		// other scenes.
		if (Application.loadedLevel == menuScene) {
			if (onBackPressed == null) {
				onBackPressed = new List<Action>();
			} else {
				onBackPressed.Clear();
			}
			AddAction(delegate(){
				Debug.Log("Action Quit");
				Application.Quit();
			});
		}
		if (uIButtonBack) {
			EventDelegate.Add (uIButtonBack.onClick, delegate(){
				ExecuteBackAction();
			});
		}
		// Pairs buttons with scene names by index, so any extra entries in the longer array are
		// ignored.
		for(int i = 0; i < Mathf.Min(uIbuttonsStartScene.Length, sceneNames.Length); i++)
		{
			// Gives each click handler its own copy of the index instead of the shared loop
			// variable.
			int j = i;
			if(uIbuttonsStartScene[j] != null&sceneNames[j]!=string.Empty){
				EventDelegate.Add(uIbuttonsStartScene[j].onClick, delegate(){
					StartScene(sceneNames[j]);
				});
			}
		}
		wasCalled = false;
	}

	public static void AddAction(Action action) {
		try {
			onBackPressed.Add(action);
			Debug.Log("Added, total actions: " + onBackPressed.Count);
		} catch (System.NullReferenceException e) {
			Debug.LogWarning("Check back button script. Exception has occurred when trying to add action to list");
		}
	}

	public static void RemoveLastAction() {
		try {
			// On an empty list Count-1 is -1, which RemoveAt rejects with
			// ArgumentOutOfRangeException, caught below.
			onBackPressed.RemoveAt (onBackPressed.Count - 1);
			Debug.Log("Removed, total actions: " + onBackPressed.Count);
		} catch (System.NullReferenceException e) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button script. Exception has occurred when trying to remove action from list");
		} catch (System.ArgumentOutOfRangeException e) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Back button list argument becomes zero or less");
		}
	}

	public void ExecuteBackAction() {
		try {
			Debug.Log("Back pressed, action index = " + (onBackPressed.Count-1));
			wasCalled = true;
			// Reads the top action without removing it; any popping is left to the action itself.
			Action action = onBackPressed[onBackPressed.Count-1];
			action();
			// GetKey reports Escape on every frame it is held, so the flag stays set for half a
			// second to stop repeated runs.
			Invoke("SetWasCalledFalse", 0.5f);
		} catch (System.NullReferenceException e) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button script. Exception has occurred when trying to execute back action to list");
			Application.Quit();
		}
	}

	public static void StartScene(string scene_name) {
		// Captures the level index before loading, so the pushed action returns to this scene.
		int currentLevel = Application.loadedLevel;
		AddAction(delegate() {
			RemoveLastAction();
			Application.LoadLevel(currentLevel);
		});
		Application.LoadLevel(scene_name);
	}

	void Update() {
		if (Input.GetKey (KeyCode.Escape) & !wasCalled)
			ExecuteBackAction ();
	}

	void SetWasCalledFalse() {
		wasCalled = false;
	}
}
