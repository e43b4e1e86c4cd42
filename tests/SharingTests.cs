/*
 * Runs each platform's sharer as a coroutine on Helpers. It checks where the screenshot lands,
 * that it is screen-sized and what is sent onward. It also checks that capturing from a camera
 * leaves its target texture and the active render texture unset afterwards.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SharingTests : EngineTest
{
    private readonly Helpers helpers;
    private readonly Panel panel = new Panel { name = "Beach day" };

    /// <summary>
    /// Every test needs a main camera, and a Helpers to run the sharing coroutines on.
    /// </summary>
    public SharingTests()
    {
        MainCamera();
        helpers = new GameObject("Helpers").AddComponent<Helpers>();
    }

    private void Share(IEnumerator sharing)
    {
        helpers.StartCoroutine(sharing);
        // Two frames are what each sharer here needs to finish before the asserts.
        Frames(2);
    }

    /// <summary>
    /// Pictures lies under the temporary HOME set by the base class.
    /// </summary>
    private string[] Pictures() => Directory.GetFiles(Path.Combine(folder, "Pictures"), "*.png");

    [Fact]
    public void WindowsSharerWritesTheScreenToPictures()
    {
        Share(new WindowsSharer().Share(panel));
        Assert.Equal((Screen.width, Screen.height), PngSize(Pictures().Single()));

        File.Delete(Pictures().Single());
        // Sharing from a camera must hand back its render target: both targets are null again
        // afterwards.
        Share(new WindowsSharer().Share(Camera.main));
        Assert.Equal((Screen.width, Screen.height), PngSize(Pictures().Single()));
        Assert.Null(Camera.main.targetTexture);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void WithTheTextBoxItsCameraIsDrawnOverTheMainOne()
    {
        Camera textboxCamera = new GameObject("Textbox Camera") { tag = "TextboxCamera" }.AddComponent<Camera>();
        textboxCamera.backgroundColor = new Color(1, 0, 0, 1);

        // Without the text box only the main camera's background shows. With it, the red text box
        // camera covers the first pixel, so it is drawn on top.
        Assert.Equal(Camera.main.backgroundColor, helpers.TakeScreenshot().GetPixel(0, 0));
        Assert.Equal(textboxCamera.backgroundColor, helpers.TakeScreenshotWithTextBox().GetPixel(0, 0));
        Assert.Null(textboxCamera.targetTexture);

        // The text-box variant still writes exactly one file.
        Share(new WindowsSharer().Share(true, panel));
        Assert.Single(Pictures());
    }

    [Fact]
    public void AndroidSharerWritesToPersistentDataAndSendsTheIntent()
    {
        Share(new AndroidSharer().Share(panel));

        string shot = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        Assert.Equal((Screen.width, Screen.height), PngSize(shot));
        // The intent is checked through the logged calls: the file URI of the written shot, and a
        // chooser passed to startActivity.
        Assert.Contains(log, l => l.Contains("android.net.Uri.parse(file://" + shot + ")"));
        Assert.Contains(log, l => l.Contains("startActivity(") && l.Contains("createChooser"));

        File.Delete(shot);
        log.Clear();
        Camera other = new GameObject("Other Camera").AddComponent<Camera>();
        Share(new AndroidSharer().Share(other));
        shot = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        Assert.Equal((Screen.width, Screen.height), PngSize(shot));
        Assert.Contains(log, l => l.Contains("startActivity(") && l.Contains("createChooser"));
        Assert.Null(other.targetTexture);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void TheShareSheetClosingSendsThePanelsAnalytics()
    {
        Share(new VoxelBustersSharer().Share(panel));
        // The share sheet logs a 1280x720 image. Only sharing a panel also sends an analytics
        // event with its name and asset count.
        Assert.Contains("Share sheet: \"Share\" with an image of 1280x720", log);
        Assert.Contains("Analytics event: Panel shared panel=Beach day, assets=0", log);

        log.Clear();
        Share(new VoxelBustersSharer().Share(Camera.main));
        Assert.Contains("Share sheet: \"Share\" with an image of 1280x720", log);
        Assert.DoesNotContain(log, l => l.StartsWith("Analytics"));
        Assert.Null(Camera.main.targetTexture);
        Assert.Null(RenderTexture.active);
    }
}
