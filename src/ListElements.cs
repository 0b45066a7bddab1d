/*
 * Clicking a list entry asks the ScrollView's SampleList to give its sample to the active header.
 */
using UnityEngine;

public class ListElements : MonoBehaviour {



    void OnClick(){
        string str = GetComponent<UILabel>().text.Replace(" ","_");
        GameObject.Find("ScrollView").GetComponent<SampleList>().ChangeSound(str, gameObject);

    }
}
