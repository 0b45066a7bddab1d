/*
 * Builds the sequencer grid and moves a playhead across its columns. Start creates one line per
 * column plus a header line with index -1. Play plays the current column, stops the previous one
 * and schedules itself again after deltaTime, which BPMControl sets. Stop clears the last column
 * played and cancels the schedule.
 */
using UnityEngine;

public class Sequensor : MonoBehaviour {

    public float deltaTime = 0.5f;
    public GameObject LinePrefab;
    public int linesAmount;
    private int currentPlayingIndex;
	void Start () {
	    // Starting at -1 creates the header line first and makes it the first child.
	    for (int i = -1; i < linesAmount; i++){
            CreateLine(i);
        }
	}

    private void CreateLine(int index)
    {
        GameObject line = Instantiate(LinePrefab) as GameObject;
        line.GetComponent<LineBehaviour>().index = index;
        line.transform.parent = gameObject.transform;
        line.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Play()
    {
        foreach (Transform t in gameObject.transform)
        {
            if (t.GetComponent<LineBehaviour>().index == currentPlayingIndex)
                t.GetComponent<LineBehaviour>().Play();

            if (t.GetComponent<LineBehaviour>().index == currentPlayingIndex - 1 && currentPlayingIndex != 0)
                t.GetComponent<LineBehaviour>().Stop();
        }
        currentPlayingIndex++;
        // After column 20 the playhead goes back to 0 and plays at once, without waiting
        // deltaTime.
        if (currentPlayingIndex != 21)
        {
            Invoke("Play", deltaTime);
        }
        else
        {
            currentPlayingIndex = 0;
            Play();
        }
    }

    public void Stop()
    {
        foreach (Transform t in gameObject.transform) {
            // currentPlayingIndex already points past the last column played, so subtracting one
            // gives the column still showing.
            if (t.GetComponent<LineBehaviour>().index == currentPlayingIndex - 1 && currentPlayingIndex != 0)
                t.GetComponent<LineBehaviour>().Stop();
        }
        currentPlayingIndex = 0;
        CancelInvoke("Play");
    }
}
