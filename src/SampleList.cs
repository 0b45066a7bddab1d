/*
 * Lists the spare samples and lets the active header swap its sound for one of them. Start adds a
 * grid entry for each name after the first eight. Headers become active through ActiveHead.
 * ChangeSound loads the picked clip into the header's audio pad, deletes the picked entry, returns
 * the header's old name to the list and relabels the header.
 */
using UnityEngine;

public class SampleList : MonoBehaviour {

    public GameObject SampleNamePrefab;
    public GameObject Grid;

    private GameObject currentHead;

    void Start () {
        // Until a header is clicked, the first header is active.
        currentHead = GameObject.Find("Name 1");

        GameObject element;
        string[] names = SoundStorage.storage;
        int count = names.Length;

        // Starts at 8 because the first eight names belong to the header pads, so a list of 8 or
        // fewer names adds nothing.
        for (int i = 8; i < count; i++) {
            element = Instantiate(SampleNamePrefab) as GameObject;
            element.GetComponent<UILabel>().text = names[i].Replace("_", " ");
            element.transform.parent = Grid.transform;
            element.transform.localScale = new Vector3(1, 1, 1);
            element.transform.localPosition = new Vector3(0, 0, 0);
        }
        Grid.GetComponent<UIGrid>().Reposition();
    }

    public void ActiveHead(GameObject head) {
        currentHead = head;
    }

    public void ChangeSound(string name, GameObject label) {
        Grid.GetComponent<UIGrid>().Reposition();
        currentHead.GetComponent<HeadNames>().Audio.GetComponent<AudioSource>().clip = Resources.Load("Sound/" + name) as AudioClip;
        Destroy(label);

        // Reads the old name before the next line overwrites it; reversing the two lines would
        // lose it.
        AddElement(currentHead.GetComponent<HeadNames>().Label.GetComponent<UILabel>().text.Replace("_", " "));
        currentHead.GetComponent<HeadNames>().Label.GetComponent<UILabel>().text = name.Replace("_", " ");

        Grid.GetComponent<UIGrid>().Reposition();
        // Destroy takes effect at the end of the frame, so the grid is also asked to lay out again
        // later, once the entry is gone.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void Reposition() {
        Grid.GetComponent<UIGrid>().Reposition();
    }

    private void AddElement(string name) {
        GameObject element = Instantiate(SampleNamePrefab) as GameObject;
        element.GetComponent<UILabel>().text = name.Replace("_", " ");
        element.transform.parent = Grid.transform;
        element.transform.localScale = new Vector3(1, 1, 1);
        element.transform.localPosition = new Vector3(0, 0, 0);
        Grid.GetComponent<UIGrid>().Reposition();
    }
}
