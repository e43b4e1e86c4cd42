using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the tutorial scene holds, built in code as the engine would load it: the main camera, a
/// Helpers object, the canvas with the header, next/back, the start and final prompts, the loading
/// screen and one asset scroll per step, and the TutorialManager with its inspector fields filled
/// while its object is inactive.
/// </summary>
public class TutorialScene
{
    public TutorialManager manager;
    public GameObject canvas;

    /// <summary>A test may change the inspector fields, as another scene would set them, before the manager wakes.</summary>
    public static TutorialScene Build(System.Action<TutorialManager> configure = null)
    {
        TutorialScene scene = new TutorialScene();
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>().orthographicSize = 1200;
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        new GameObject("Helpers").AddComponent<Helpers>();
        scene.canvas = new GameObject("Canvas");

        GameObject managerObject = new GameObject("Tutorial Manager");
        managerObject.SetActive(false);
        TutorialManager m = scene.manager = managerObject.AddComponent<TutorialManager>();
        m.headerText = scene.Add<Text>("Header", scene.canvas);
        m.next = scene.Add<Button>("next", scene.canvas);
        m.back = scene.Add<Button>("back", scene.canvas);
        m.startPrompt = new GameObject("Start prompt");
        m.startPrompt.transform.SetParent(scene.canvas.transform, false);
        m.start = scene.Add<Button>("start", m.startPrompt);
        m.finalPrompt = new GameObject("Final prompt");
        m.finalPrompt.transform.SetParent(scene.canvas.transform, false);
        m.finalPrompt.SetActive(false);
        m.share = scene.Add<Button>("share", m.finalPrompt);
        m.edit = scene.Add<Button>("edit", m.finalPrompt);
        m.purchase = scene.Add<Button>("purchase", m.finalPrompt);
        m.loadingScreen = new GameObject("Loading screen");
        m.loadingScreen.SetActive(false);
        m.lockSprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        m.lockSprite.name = "lock";

        // The prototype is active under an inactive holder, so its copies start active.
        GameObject prototypes = new GameObject("Prototypes");
        prototypes.SetActive(false);
        GameObject thumbnail = new GameObject("Thumbnail");
        thumbnail.transform.SetParent(prototypes.transform, false);
        thumbnail.AddComponent<Image>();
        thumbnail.AddComponent<Button>();
        scene.Add<Image>("Icon", thumbnail);
        ((RectTransform)thumbnail.transform).sizeDelta = new Vector2(230, 230);

        m.tutorial = new TutorialManager.Tutorial
        {
            thumbnailPrototype = thumbnail,
            backgrounds = new List<TutorialManager.Background>
            {
                Background("beach", Vector3.zero), Background("city", new Vector3(0, -120, 0)),
                Background("forest", new Vector3(80, 0, 0)), Background("room", Vector3.zero)
            },
            assetScrolls = new List<TutorialManager.AssetScroll>
            {
                scene.Scroll("character thumbnails", TutorialManager.TutorialState.Characters),
                scene.Scroll("outfit thumbnails", TutorialManager.TutorialState.Outfits),
                scene.Scroll("emotion thumbnails", TutorialManager.TutorialState.Emotions),
                scene.Scroll("pose thumbnails", TutorialManager.TutorialState.Poses),
                scene.Scroll("backgrounds", TutorialManager.TutorialState.Backgrounds),
                scene.Scroll("objects", TutorialManager.TutorialState.Objects),
                scene.Scroll("bubble thumbnails", TutorialManager.TutorialState.Bubbles)
            }
        };
        m.templates = new List<TutorialManager.Template>
        {
            new TutorialManager.Template
            {
                templateName = "Park bench",
                maxObjectCount = 2,
                maxBubbleCount = 1,
                characters = 1,
                characterPositions = new List<Vector3> { new Vector3(-500, -200, 0) },
                characterBaseOrders = new List<int> { 10 },
                objects = new List<string> { "chair", "lamp", "plant", "table" },
                objectPositions = new List<Vector3> { new Vector3(300, -400, 0), new Vector3(700, -300, 0), new Vector3(-900, -400, 0), new Vector3(100, -500, 0) },
                objectOrders = new List<int> { 5, 6, 7, 8 },
                bubbles = new List<string> { "round_1", "cloud_1" },
                bubblePositions = new List<Vector3> { new Vector3(-200, 500, 0), new Vector3(400, 500, 0) },
                bubbleOrders = new List<int> { 20, 21 }
            }
        };
        configure?.Invoke(m);
        managerObject.SetActive(true);
        return scene;
    }

    private T Add<T>(string name, GameObject parent) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g.AddComponent<T>();
    }

    private static TutorialManager.Background Background(string fileName, Vector3 position)
    {
        return new TutorialManager.Background { fileName = fileName, position = position };
    }

    /// <summary>A scroll (hidden until its step), its 250-high viewport, and the grid of thumbnails.</summary>
    private TutorialManager.AssetScroll Scroll(string bundleName, TutorialManager.TutorialState state)
    {
        GameObject scroll = new GameObject(state + " scroll");
        scroll.transform.SetParent(canvas.transform, false);
        scroll.SetActive(false);
        GameObject viewport = new GameObject("Viewport");
        viewport.transform.SetParent(scroll.transform, false);
        ((RectTransform)viewport.transform).sizeDelta = new Vector2(1280, 250);
        GridLayoutGroup grid = Add<GridLayoutGroup>("Grid", viewport);
        // The engine fills a serialized array with an empty one, never null.
        return new TutorialManager.AssetScroll { bundleName = bundleName, state = state, parent = grid.transform, grandParent = scroll, thumbnails = new TutorialManager.Thumbnail[0] };
    }

    /// <summary>The buttons that can be clicked, in drawing order: a child draws over its parent.</summary>
    public List<Button> Clickable()
    {
        return Walk(canvas.transform).Select(t => t.GetComponent<Button>())
            .Where(b => b != null && b.interactable && b.gameObject.activeInHierarchy).ToList();
    }

    /// <summary>A lock is a button over its thumbnail's, with the lock sprite.</summary>
    public bool IsLock(Button button)
    {
        return button.GetComponent<Image>()?.sprite == manager.lockSprite;
    }

    private static IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform d in Walk(t.GetChild(i)))
                yield return d;
    }
}
