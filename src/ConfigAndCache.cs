using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings and caches shared by the scenes.
/// </summary>
public static class ConfigAndCache
{
    /// <summary>
    /// Loaded asset bundles by name. Unity won't load a bundle twice, so each is loaded once and kept.
    /// </summary>
    public static Dictionary<string, AssetBundle> assetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>The save folders, created when first asked for.</summary>
    public static string panelSaveDir => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "panels")).FullName;
    public static string characterSaveDir => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "characters")).FullName;

    /// <summary>
    /// The camera size at scale 1, and the factor that camera sizes are corrected by for the screen's
    /// aspect ratio.
    /// </summary>
    public static float defaultCameraOrtographicSize = 1200;
    public static float aspectRatioCorrectionFactor = 1;

    /// <summary>The panel that the tutorial hands on to the editor scene.</summary>
    public static Panel loadedPanel;

    /// <summary>Names of the content that opens without premium.</summary>
    public static List<string> freeContent = new List<string>
    {
        "girl_light_happy_dress", "dress", "overall", "happy", "sad", "arms-on-hips", "waving",
        "beach", "city", "forest", "chair", "lamp", "plant", "round_1", "cloud_1"
    };

    /// <summary>Set at start from the purchase records; cleared when premium is bought.</summary>
    public static bool locked = true;
}
