/*
 * Lays out one sequencer column, or the header column when index is -1. Start sizes cells from the
 * shared Back sprite and creates padsInRow cells from top to bottom. Header cells load clips, link
 * to the matching Name label and fill the static head array. Each step pad reads that array to
 * find the sound it plays. Play and Stop forward to every child pad.
 */
using UnityEngine;

public class LineBehaviour : MonoBehaviour {
    public int index;

    public GameObject Back;
    public GameObject PadPrefab;
    public GameObject NamePrefab;
    public int padsInRow = 8; 

    private float width;
    private float height;
    private float size;
    private static int SpaceBeetweenPadsX = 8;
    private static int SpaceBeetweenPadsY = 12;

    private float topEdge;
    private float leftEdge;

    public GameObject[] headLabels = new GameObject[8];

    /// <summary>
    /// Shared by all lines so step pads can reach the header cells, which limits padsInRow to 8.
    /// </summary>
    private static GameObject[] head = new GameObject[8];

    void Start () {
        Back = GameObject.Find ("Back");
        Debug.Log("Error: " + Back.name + " ");

        // Fits 20 columns and 8 rows into Back after fixed margins, truncating because the sprite
        // sizes are ints. For example, 1920x1080 gives width 76, height 60, size 57.6 and leftEdge
        // 184.
        width = (Back.GetComponent<UISprite>().width - 400) / 20;
        height = (Back.GetComponent<UISprite>().height - 600) / 8;
        size = Mathf.Min(width, height);
        size *= 0.96f;
        leftEdge = ((width - size) * 20) / 2;
        topEdge = 0;

		for (int i = 0; i < padsInRow; i++) {
            if (index != -1)
            CreatePad (i);
            else
                CreateName(i);
        }
	}

    void CreatePad(int i)
    {
        GameObject pad = Instantiate(PadPrefab) as GameObject;
        pad.GetComponent<UIAnchor>().container = Back;
        // The x offset comes from the column index and the y offset from row i; with the numbers
        // above, column 0 row 0 lands at x 392.8, y -108.8.
        pad.GetComponent<UIAnchor>().pixelOffset.x = 180 + leftEdge + (index + 0.5f) * size + index * SpaceBeetweenPadsX;
        pad.GetComponent<UIAnchor>().pixelOffset.y = -80 - topEdge - (i + 0.5f) * size - i * SpaceBeetweenPadsY;

        pad.transform.parent = gameObject.transform;
        pad.transform.localScale = new Vector3(1,1,1);

        pad.GetComponent<UISprite>().width = (int)size;
        pad.GetComponent<UISprite>().height = (int)size;

        // head[i] is set only in the Start of the index -1 line, so that line must start first or
        // this pad gets no head.
        pad.GetComponent<PadBehaviour>().head = head[i];
    }

    void CreateName(int i)
    {
        GameObject pad = Instantiate(NamePrefab) as GameObject;
        
        pad.GetComponent<NameBehaviour>().name = "" + (i+1);

        pad.GetComponent<UIAnchor>().container = Back;
        pad.GetComponent<UIAnchor>().pixelOffset.x = 220 + leftEdge + (-1.5f) * size + index * SpaceBeetweenPadsX;
        pad.GetComponent<UIAnchor>().pixelOffset.y = -80 - topEdge - (i + 0.5f) * size - i * SpaceBeetweenPadsY;

        pad.transform.parent = gameObject.transform;
        pad.transform.localScale = new Vector3(1, 1, 1);

        pad.GetComponent<UISprite>().width = (int)size;
        pad.GetComponent<UISprite>().height = (int)size;

        // SoundStorage.storage must already hold at least padsInRow names.
        pad.GetComponent<AudioSource>().clip = Resources.Load("Sound/" + SoundStorage.storage[i]) as AudioClip;

        headLabels[i] = GameObject.Find("Name " + (i + 1));

        headLabels[i].GetComponent<HeadNames>().Audio = pad;
        headLabels[i].GetComponent<HeadNames>().Label.GetComponent<UILabel>().text = SoundStorage.storage[i].Replace("_", " ");

        head[i] = pad;
    }

    public void Play()
    {
        foreach (Transform pad in gameObject.transform)
        {
            pad.GetComponent<PadBehaviour>().Play();
        }
    }

    public void Stop() {
        foreach (Transform pad in gameObject.transform) {
            pad.GetComponent<PadBehaviour>().Stop();
        }
    }
}
