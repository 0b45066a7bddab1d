/*
 * A sliding options panel for swapping a drum's sample. Start fills a grid with labels for the
 * unused samples. Show(drum) records the drum, displays its clip name and slides the panel in;
 * Hide, also fired by InputHandler.Click, slides it out. ChangeSmpl swaps the drum's clip with the
 * clicked sample and moves the old sample into the grid.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
    /// <summary>
    /// True only after the slide-in finishes and false again after the slide-out finishes; Show and
    /// Hide check it to avoid restarting a slide.
    /// </summary>
    public bool state = false;
    bool moveForward = false;
    bool moveBackward = false;

    Vector3 newPosition;

    float StartPositionX;
    float EndPositionX;
    public GameObject CurrentSample;

    public GameObject Grid;
    public GameObject DrumsKit;

    GameObject currentDrum;
    public GameObject SampleNamePrefab;

    Vector3 boxColliderSize;

    void OnEnable()
    {
        InputHandler.Click += Hide;
    }

    void OnDisable()
    {
        InputHandler.Click -= Hide;
    }

    // Use this for initialization
    void Start()
    {
        boxColliderSize = gameObject.GetComponent<BoxCollider>().size;
        // Only the collider's z size is changed; x and y keep their scene values.
        boxColliderSize.z = 1400;
        gameObject.GetComponent<BoxCollider>().size = boxColliderSize;

        GameObject TempLabel;

        int SampleAmount = DrumsKit.GetComponent<DrumsKit>().freeSamples.Length;
        string[] FreeSmpl = DrumsKit.GetComponent<DrumsKit>().freeSamples;

        for (int i = 0; i < SampleAmount - 1; i++)
        {
            TempLabel = (GameObject)Instantiate(SampleNamePrefab);
            // Underscores in names are shown as spaces; ChangeSample turns them back.
            TempLabel.GetComponent<UILabel>().text = FreeSmpl[i].Replace("_", " ");

            // Scale and position are reset after reparenting so each label sits at the grid's own
            // scale before the layout.
            TempLabel.transform.parent = Grid.transform;
            TempLabel.transform.localScale = new Vector3(1, 1, 1);
            TempLabel.transform.localPosition = new Vector3(0, 0, 0);
        }
        Grid.GetComponent<UIGrid>().Reposition();
    }

    public void Show(GameObject drum)
    {
        currentDrum = drum;
        CurrentSample.GetComponent<UILabel>().text=drum.GetComponent<DrumBehaviour>().aclip.name.Replace("_", " ");
        
        if (!state)
        moveForward = true;
    }

    public void Hide()
    {
        if (state)
            moveBackward = true;
    }
    void Update()
    {
        if (moveForward)
        {
            // Moves 0.01 per frame, so a slide from 0.4 to 0 takes about 40 frames and depends on
            // frame rate.
            gameObject.GetComponent<UIAnchor>().relativeOffset.x-=0.01f;

            if (gameObject.GetComponent<UIAnchor>().relativeOffset.x<= 0)
            {
                moveForward = false;
                state = true;
            }
        }


        if (moveBackward)
        {
            // Slides out until the offset reaches 0.4, the same distance the slide-in covers.
            gameObject.GetComponent<UIAnchor>().relativeOffset.x+=0.01f;
            if (gameObject.GetComponent<UIAnchor>().relativeOffset.x>=0.4f)
            {
                moveBackward = false;
                state = false;
            }
        }
    }

    public void ChangeSmpl(string smplName, GameObject activeLbl)
    {
        GameObject TempLabel = (GameObject)Instantiate(SampleNamePrefab);
        TempLabel.GetComponent<UILabel>().text = CurrentSample.GetComponent<UILabel>().text.Replace("_", " ");

        TempLabel.transform.parent = Grid.transform;
        TempLabel.transform.localScale = new Vector3(1, 1, 1);
        TempLabel.transform.localPosition = new Vector3(0, 0, 0);

        // The new label takes the drum's old clip name; ChangeSample.Start later derives smplName
        // again from the label text set below.
        TempLabel.GetComponent< ChangeSample>().smplName = currentDrum.GetComponent<DrumBehaviour>().aclip.name;
        TempLabel.GetComponent<UILabel>().text = currentDrum.GetComponent<DrumBehaviour>().aclip.name.Replace("_", " ");

        CurrentSample.GetComponent<UILabel>().text = smplName.Replace("_", " ");
        // The chosen sample's label is removed so it is no longer listed as free.
        Destroy(activeLbl);
        
        // Both the drum's own AudioSource and DrumBehaviour.aclip must change: hits use aclip
        // through the pool, and PlayCurrentSmpl uses the AudioSource.
        currentDrum.GetComponent<AudioSource>().clip = Resources.Load("Sound/" + smplName) as AudioClip;
        currentDrum.GetComponent<DrumBehaviour>().aclip = Resources.Load("Sound/" + smplName) as AudioClip;
        // A deferred layout runs after Destroy has taken effect; an immediate Reposition would
        // still count the destroyed label.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void PlayCurrentSmpl()
    {
        currentDrum.GetComponent<AudioSource>().Play();
    }
}
