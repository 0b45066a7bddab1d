/*
 * Loads the sample names at Awake, then loads the main scene after 0.6 seconds.
 */
using UnityEngine;

public class Starter : MonoBehaviour {

    void Awake () {
        SoundStorage.LoadSounds();
    }

	void Start () {
        Invoke("goNext", 0.6f);
	}

    void goNext() {
        Application.LoadLevel("main");
    }
}
