/*
 * When this header is clicked, it becomes the active header in the sample list.
 */
using UnityEngine;

public class HeadNames : MonoBehaviour {
    public GameObject Audio;
    public GameObject Label;
    public GameObject List;

    void OnClick(){
        List.GetComponent<SampleList>().ActiveHead(gameObject);
    }
}
