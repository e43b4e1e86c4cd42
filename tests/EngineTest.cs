using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in, ConfigAndCache and Helpers.Instance are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an emptied scene, with persistent data and the home folder (so the Pictures
/// folder) in a temporary folder, and collects what is logged.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory("comic-test").FullName;
    protected readonly List<string> log = new List<string>();
    protected TutorialScene scene;

    protected EngineTest()
    {
        SceneManager.LoadSceneAsync(0);
        Application.persistentDataPath = Path.Combine(folder, "data");
        Environment.SetEnvironmentVariable("HOME", folder);
        Application.logMessageReceived += OnLog;
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        log.Add(message);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Directory.Delete(folder, true);
    }

    protected static void Frames(int count = 60)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame();
    }

    /// <summary>Clicks as the example does: where a lock covers a thumbnail, the lock.</summary>
    protected void Click(string name)
    {
        Engine.Click(scene.Clickable().Last(b => b.name == name));
        Frames();
    }

    protected void Type(string text)
    {
        Assert.True(Engine.Type(text));
        Frames();
    }

    protected void StartTutorial(Action<TutorialManager> configure = null)
    {
        scene = TutorialScene.Build(configure);
        Frames();
    }

    /// <summary>A first run through every step, ending with edit.</summary>
    protected Panel FinishTutorial()
    {
        StartTutorial();
        foreach (string name in new[] { "start", "girl_light_happy_dress", "overall", "sad", "waving", "city", "lamp", "plant", "round_1" })
            Click(name);
        Type("Hello");
        Click("edit");
        return ConfigAndCache.loadedPanel;
    }

    protected static Sprite NewSprite(string name, int width, int height)
    {
        Sprite sprite = Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>A sample bundle, loaded once into ConfigAndCache as the game does.</summary>
    protected static AssetBundle Bundle(string name)
    {
        if (!ConfigAndCache.assetBundles.ContainsKey(name))
            ConfigAndCache.assetBundles.Add(name, AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "AssetBundles", name)));
        return ConfigAndCache.assetBundles[name];
    }

    /// <summary>A medium round bubble at the viewport's centre, rendered by the view.</summary>
    protected static Speechbubble NewBubble(BubbleView view)
    {
        Bundle("bubble prefabs");
        Speechbubble bubble = new Speechbubble(Bundle("bubbles").LoadAsset<Sprite>("round_1-medium"), "round_1-medium", new Vector3(0.5f, 0.5f), true, view);
        bubble.Appear();
        return bubble;
    }

    protected static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 1200;
        camera.transform.localPosition = new Vector3(0, 0, -10);
        return camera;
    }

    /// <summary>Width and height from a PNG's header.</summary>
    protected static (int, int) PngSize(string file)
    {
        byte[] png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        return (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
    }
}
