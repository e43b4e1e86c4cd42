/*
 * Saves screenshots to disk instead of opening a share view. Each Share coroutine waits for the
 * end of the frame, captures the screen (with or without the text box) or a camera view, encodes
 * the image as PNG and writes it to the user's Pictures folder.
 */
using UnityEngine;
using System.Collections;

public class WindowsSharer : ISharer
{
    public IEnumerator Share(Panel panel)
    {
        //Share image
        yield return Share(false, panel);
    }

    public IEnumerator Share(bool textBoxIsEnabled, Panel panel)
    {
        Debug.Log("Share called");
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
        byte[] data = t.EncodeToPNG();
        // SpecialFolderOption.Create makes the Pictures folder if it does not exist. The timestamp
        // only goes down to the second, so two saves within the same second get the same name, and
        // WriteAllBytes replaces the first file.
        string tempScreenshot = System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures, System.Environment.SpecialFolderOption.Create),
            "ComicCreator_" + System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(tempScreenshot, data);
    }

    public IEnumerator Share(Camera camera)
    {
        Debug.Log("Share called");
        yield return new WaitForEndOfFrame();

        Texture2D t = Helpers.Instance.TakeScreenshot(camera);
        byte[] data = t.EncodeToPNG();
        // Follows the same path rules as the panel share: the Pictures folder, created if missing,
        // with a 24-hour timestamped name.
        string tempScreenshot = System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures, System.Environment.SpecialFolderOption.Create),
            "ComicCreator_" + System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(tempScreenshot, data);
    }
}
