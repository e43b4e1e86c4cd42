/*
 * Tests the panel camera against the scene's main camera: panning by a drag, restoring a saved
 * position and size, and zoom limits with the bubble rescaling that comes with them.
 */
using UnityEngine;
using Xunit;

public class PanelCameraTests : EngineTest
{
    [Fact]
    public void ADragPansFromWhereTheCameraWasAndAReloadSetsTheSize()
    {
        GameObject main = MainCamera();
        Panel panel = new Panel();
        PanelCamera camera = new PanelCamera(panel, new Vector3(0, 0, -10), 1200);
        main.transform.position = new Vector3(40, 30, -10);

        // A drag from (100, 50) to (150, 80) is a move of (50, 30), and the camera shifts the
        // opposite way from where it stood: (40, 30) - (50, 30) = (-10, 0).
        camera.resetPreviousPosition(new Vector3(100, 50, 0));
        camera.TryToMove(new Vector3(150, 80, 0));
        Assert.Equal(new Vector3(-10, 0, -10), main.transform.position);

        camera.SetPositionAndSize(new Vector3(5, 6, -10), 2400);
        camera.ReInitialize(panel);
        Assert.Equal(2400, main.GetComponent<Camera>().orthographicSize);
        // Scale is the size over the base 1200, so 2400 / 1200 = 2.
        Assert.Equal((new Vector3(5, 6, -10), 2400f, 2f), (camera.GetPosition(), camera.GetZoom(), camera.GetScale()));
    }

    [Fact]
    public void ZoomStaysWithinItsClampsAndRescalesOnlySpeechBubbles()
    {
        MainCamera();
        BubbleView bubbleView = new GameObject("Bubble").AddComponent<BubbleView>();
        Speechbubble bubble = NewBubble(bubbleView);
        PObject lamp = new PObject(NewSprite("lamp", 300, 300), "lamp", Vector3.zero, new GameObject("Lamp").AddComponent<ObjectView>());
        PanelCamera camera = new PanelCamera(new Panel { assets = { bubble, lamp } }, new Vector3(0, 0, -10), 1200);

        // Zoom is clamped to 400..4096. Bubbles rescale to size / 1200, while the lamp keeps scale
        // 1.
        camera.TryToZoom(100000);
        Assert.Equal(4096, Camera.main.orthographicSize);
        Assert.Equal(4096 / 1200f, bubble.scale);
        Assert.Equal(4096 / 1200f, bubbleView.transform.localScale.x);
        Assert.Equal(1, lamp.scale);

        camera.TryToZoom(-100000);
        Assert.Equal(400, Camera.main.orthographicSize);
        Assert.Equal(400 / 1200f, bubble.scale);
    }
}
