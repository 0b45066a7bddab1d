/*
 * Loads the sample name list, gives each child drum a clip from the Sound resources folder in list
 * order, and keeps the unused names as freeSamples for the options panel.
 */
using UnityEngine;

public class DrumsKit : MonoBehaviour
{
    public string[] freeSamples;

    void Awake()
    {
        SoundStorage.LoadSounds();
        int count = 0;
        foreach (Transform child in this.gameObject.transform)
        {
            // count only advances on a non-null name, so it is the number of children that got a
            // clip.
            if (SoundStorage.storage[count] != null)
            {
                child.GetComponent<AudioSource>().clip = Resources.Load("Sound/" + SoundStorage.storage[count])as AudioClip;
                count++;
            }
        }

        // E.g. 12 names and 8 children give freeSamples holding the last 4 names.
        freeSamples = new string[SoundStorage.storage.Length - count ];
        Debug.Log(SoundStorage.storage.Length);

        for (int i = count; i < SoundStorage.storage.Length; i++)
            freeSamples[i - count] = SoundStorage.storage[i];
    }
}
