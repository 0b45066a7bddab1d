/*
 * Steps a tempo up or down by 10 beats per minute within 40 to 280, shows it on a child label, and
 * passes the matching seconds per beat to the sequencer.
 */
using UnityEngine;

public class BPMControl : MonoBehaviour {

    void Start () {
	
	}

    private int currentBPM = 120;

    public GameObject Sequencor;

    private float deltaTime;

    public void UpBpm(){
        
        if (currentBPM < 280)
        {
            currentBPM += 10;
        }
        else
        {
            currentBPM = 280;
        }
        GetComponentInChildren<UILabel>().text = "每分钟拍数: " + currentBPM;
        SetDelta();
    }

    public void DownBpm() {
        if (currentBPM > 40)
        {
            currentBPM -= 10;
        }
        else
        {
            currentBPM = 40;
        }
        GetComponentInChildren<UILabel>().text = "每分钟拍数: " + currentBPM;
        SetDelta();
    }

    private void SetDelta() {
        // Seconds per beat: 120 gives 0.5, the sequencer's default step, and 280 gives about
        // 0.214.
        deltaTime = 60.0f / currentBPM;
        Sequencor.GetComponent<Sequensor>().deltaTime = deltaTime;
    }

}
