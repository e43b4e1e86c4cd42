/*
 * Captures a screenshot and hands it to Android's share sheet. Each public coroutine waits for the
 * end of the frame, then takes a screenshot through Helpers and passes the texture to ShareImage.
 * ShareImage writes the image as a PNG under the persistent data path. It then builds an
 * ACTION_SEND intent through JNI wrappers, wraps it in a chooser, and starts it from Unity's
 * current activity.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using Firebase.Auth;
using Firebase.Storage;
using System;
using System.Collections.Generic;
using System.IO;

// This is for opening the Share Dialog using native android Intents
public class AndroidSharer : ISharer {

    public AndroidSharer()
    {

    }

    public IEnumerator Share(Camera camera)
    {
        // Waiting until the frame has finished rendering means the screenshot shows the completed
        // frame.
        yield return new WaitForEndOfFrame();

        ShareImage(Helpers.Instance.TakeScreenshot(camera));
    }

    public IEnumerator Share(Panel panel)
    {
        yield return Share(false, panel);
    }

    public IEnumerator Share(bool textBoxIsEnabled, Panel panel)
    {
        yield return new WaitForEndOfFrame();
        
        Texture2D t;
        if (textBoxIsEnabled)
        {
            t = Helpers.Instance.TakeScreenshotWithTextBox();
        }
        else
        {
            t = Helpers.Instance.TakeScreenshot();
        }
        ShareImage(t);
    }

    private void ShareImage(Texture2D t)
    {
        byte[] data = t.EncodeToPNG();
        // The timestamp is precise only to the second, so two shares within the same second write
        // to the same path.
        string tempScreenshot = Path.Combine(Application.persistentDataPath, "ClarifiedComicCreator_" + System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        System.IO.File.WriteAllBytes(tempScreenshot, data);

        string shareText = string.Empty;
        string subject = "Clarified Comic Creator";

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // Android's Intent setters return the Intent itself, so the calls use
        // Call<AndroidJavaObject> rather than a void Call.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + tempScreenshot);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        // The chooser lets the user pick the target app, and the dialog is titled "Share via".
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share via");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", chooser);
    }
}
