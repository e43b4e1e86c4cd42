using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Services shared by the scenes, behind Helpers.Instance. It must exist before the scripts that use
/// it are enabled, and it is kept across scene loads.
/// </summary>
public class Helpers : MonoBehaviour
{
    public static Helpers Instance { get; private set; }

    /// <summary>Raised when the store completes the premium purchase.</summary>
    public Action onPurchaseDone;

    public IPurchaser purchaser;

    /// <summary>This platform's way of sharing.</summary>
    public ISharer sharer;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        purchaser = new Purchaser(new BinaryPurchasesHandler());
        ConfigAndCache.locked = !purchaser.NonConsumableIsPurchased(Purchaser.PREMIUM);

        if (Application.platform == RuntimePlatform.Android)
            sharer = new AndroidSharer();
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            sharer = new VoxelBustersSharer();
        else
            sharer = new WindowsSharer();
    }

    public string CombinePaths(params string[] paths)
    {
        return Path.Combine(paths);
    }

    /// <summary>Keeps letters, digits, spaces, '-' and '_'; anything else becomes '_'.</summary>
    public string SanitiseFileName(string fileName)
    {
        return Regex.Replace(fileName, @"[^\w\- ]", "_");
    }

    public IEnumerator LoadSceneWithLoadingScreen(GameObject loadingScreen, int sceneIndex)
    {
        loadingScreen.SetActive(true);
        yield return SceneManager.LoadSceneAsync(sceneIndex);
    }

    public void PurchasePremium()
    {
        purchaser.BuyNonConsumable(Purchaser.PREMIUM);
    }

    public void Share(Camera camera)
    {
        StartCoroutine(sharer.Share(camera));
    }

    public Texture2D TakeScreenshot()
    {
        return Capture(Camera.main, null);
    }

    /// <summary>The main camera's view with the text box camera's drawn over it.</summary>
    public Texture2D TakeScreenshotWithTextBox()
    {
        return Capture(Camera.main, GameObject.FindGameObjectWithTag("TextboxCamera").GetComponent<Camera>());
    }

    public Texture2D TakeScreenshot(Camera camera)
    {
        return Capture(camera, null);
    }

    /// <summary>Renders into a texture of the screen's size, then the camera draws to the screen again.</summary>
    private Texture2D Capture(Camera camera, Camera overlay)
    {
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        camera.targetTexture = renderTexture;
        camera.Render();
        if (overlay != null)
        {
            overlay.targetTexture = renderTexture;
            overlay.Render();
            overlay.targetTexture = null;
        }
        RenderTexture.active = renderTexture;
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        return screenshot;
    }

    /// <summary>Sends an event naming the panel; a share without a panel sends none.</summary>
    public void SendPanelAnalytics(string eventName, Panel panel)
    {
        if (panel == null)
            return;
        Analytics.CustomEvent(eventName, new Dictionary<string, object> { { "panel", panel.name }, { "assets", panel.assets.Count } });
    }
}
