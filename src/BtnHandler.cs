/*
 * Holds only the parameterless delegate type used by the static events of PlayBtn and RecBtn.
 */
using UnityEngine;

public class BtnHandler
 {

    public delegate void OnBtnDelegate();

}
