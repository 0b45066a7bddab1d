/*
 * Copies the inspector banner flag into Banner.hasBanner on Awake and applies the banner layout at
 * once when it is set.
 */
using UnityEngine;

public class BuidSettings357 : MonoBehaviour
{

    public bool banner = false;

    void Awake()
    {
        Banner.hasBanner = banner;
        if (banner)
            Banner.EnableBanner();
    }
}
