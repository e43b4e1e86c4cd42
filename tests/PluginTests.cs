/*
 * Tests the native plugin's rate-my-app flow and the demo utility's screenshot.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;
using Xunit;

public class PluginTests : EngineTest
{
    [Fact]
    public void RateMyAppShowsTheMessageItsDelegateSets()
    {
        // Adding the demo component registers it as the delegate. Its setup step, run by Show
        // before logging, supplies the message.
        RateMyAppAdvanced rateMyApp = new GameObject("Rate my app").AddComponent<RateMyAppAdvanced>();
        Assert.Same(rateMyApp, NPBinding.Utility.RateMyApp.Delegate);

        NPBinding.Utility.RateMyApp.Show();
        Assert.Contains("Rate my app: My own localised message", log);
    }

    [Fact]
    public void TheDemoUtilityCapturesAScreenshotWhereItSays()
    {
        MainCamera();
        new GameObject("Demo").AddComponent<Utility>();
        // A single frame is enough for the demo to write a screen-sized PNG to its path.
        Frames(1);
        Assert.Equal((Screen.width, Screen.height), PngSize(Utility.GetScreenshotPath()));
    }
}
