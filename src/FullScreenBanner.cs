/*
 * When allowed, Show calls the static Java method showInterstitial on an Android class and records
 * either "Success!" or the exception message. In debug mode OnGUI draws that message across the
 * screen.
 */
using System;
using UnityEngine;

public class FullScreenBanner : MonoBehaviour
{
	public bool             DebugMode           = false;
	
	public bool 			AllowFullScreenBanner;
	
	private string          msg                 = string.Empty;

	public void Show ()
	{
        if(AllowFullScreenBanner)
        {
			try {
				using (AndroidJavaObject javaEvents = new AndroidJavaObject("com.am.unity.Events"))
					javaEvents.CallStatic("showInterstitial");
                msg="Success!";
            }
            catch (Exception ex)
            {
                // Any failure, including creating the Java object, is caught, and its message is
                // kept for the debug label.
                msg=ex.Message;
            }
        }
	}	
	
	void OnGUI()
	{
	   if(DebugMode)
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), msg);
	}
}
