/*
 * Shares screenshots through the native share sheet. Each Share coroutine waits for the end of the
 * frame, captures the screen or a camera view, and passes the texture to ShareImage. The panel
 * passed in is kept in a field so that the completion callback can attach it to the analytics
 * event, whatever the share result is.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;

public class VoxelBustersSharer : ISharer
{
    Panel sharedPanel;

    public IEnumerator Share(Panel panel)
    {
        //Share image
        yield return Share(false, panel);
    }

    public IEnumerator Share(bool textBoxIsEnabled, Panel panel)
    {
        // Stored before yielding so the callback can find the panel later; a second share started
        // before the first one finishes overwrites it.
        sharedPanel = panel;
        // Resuming after the frame has rendered lets the capture include the fully drawn frame.
        yield return new WaitForEndOfFrame();

        Texture2D t;
        if(textBoxIsEnabled)
        {
            t = Helpers.Instance.TakeScreenshotWithTextBox();
        }
        else
        {
            t = Helpers.Instance.TakeScreenshot();
        }
        ShareImage(t);
    }

    public IEnumerator Share(Camera camera)
    {
        // A camera's view is no panel: an earlier panel share's is not reported for it.
        sharedPanel = null;
        yield return new WaitForEndOfFrame();

        Texture2D t = Helpers.Instance.TakeScreenshot(camera);
        ShareImage(t);
    }

    private void ShareImage(Texture2D t)
    {
        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = "Share";
        _shareSheet.AttachImage(t);
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(_shareSheet, OnFinishedSharing);
    }

    void OnFinishedSharing(eShareResult _result)
    {
        Helpers.Instance.SendPanelAnalytics("Panel shared", sharedPanel);
    }
}
