/*
 * Moves the top anchor of the "Banner" widget down by a fixed fraction of the UI root's height. On
 * Awake this happens when the static flag has been set by a component that ran earlier.
 */
using UnityEngine;

public class Banner : MonoBehaviour {

    const float factor = 0.15625f;
    public static bool hasBanner =false;

    void Awake()
    {
        if (hasBanner)
            EnableBanner();
    }

    public static void EnableBanner()
    {
        float uiRootHeight = GameObject.Find("UIRoot").GetComponent<UIRoot>().manualHeight;
        // In portrait the root height is scaled by width over height, e.g. manualHeight 720 on a
        // 720x1280 screen gives 405, and the anchor becomes (int)(405 * 0.15625) = 63.
        float height;
        if (Screen.width > Screen.height)
            height = uiRootHeight;
        else
            height = uiRootHeight * Screen.width / Screen.height;

        GameObject.Find("Banner").GetComponent<UIWidget>().topAnchor.absolute = (int)(height * factor);
    }
}
