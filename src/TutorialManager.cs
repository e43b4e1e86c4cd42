/*
 * Runs a step-by-step comic panel builder. A coroutine state machine walks the user through
 * picking a character, outfit, emotion, pose, background, objects and speech bubbles from
 * thumbnail scrolls, then exports the scene as a Panel and loads the editor scene. Awake starts
 * StateMachine, which first runs Initialization to create sprite renderers from the selected
 * template, load asset bundles into the shared ConfigAndCache dictionary and build thumbnails,
 * then waits for the state to leave init. Each state runs NewState, which shows the matching
 * scroll, rebinds its thumbnails to ThumbnailClicked and waits until a click, a Next/Back press or
 * a bubble edit changes tutorial.state. LoadPanelEditor recentres everything on the background
 * before CreatePanel reads positions and sorting orders, and premium locks are removed when
 * Helpers raises onPurchaseDone.
 */
using System.Collections;
using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;
using System.Linq;
//Manage tutorial pages, transitions and states

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Image put on each lock overlay that InitializeThumbnails creates for locked thumbnails.
    /// </summary>
    public Sprite lockSprite;

    /// <summary>
    /// Holds all per-run state: the current step, renderers, scrolls and counters, shared by every
    /// method below.
    /// </summary>
    public Tutorial tutorial;

    /// <summary>
    /// Layout templates; currentTemplate picks the one that sets renderer counts, positions,
    /// sorting orders and selection limits.
    /// </summary>
    public List<Template> templates;
    public int currentTemplate = 0;

    public Text headerText;
   
    /// <summary>
    /// Next and Back move tutorial.state one enum step, with skips around the character steps; see
    /// StateMachine.
    /// </summary>
    public Button next, back;
    public GameObject loadingScreen;

    /// <summary>
    /// Filled by InitializeBackgroundCache in bundle order, and only when null or empty, so a
    /// pre-filled array is used as is; HandleBackgroundSelection matches clicks against it by
    /// sprite name.
    /// </summary>
    public Sprite[] backgroundSpriteCache;

    [Header("Final prompt stuff:")]
    public GameObject finalPrompt;
    public Button share, edit, purchase;

    [Header("Start pompt stuff:")]
    public GameObject startPrompt;
    public Button start;

    /// <summary>
    /// Input field of the bubble prefab created by the first pick for a bubble; later picks reuse
    /// it.
    /// </summary>
    private InputField input;

    void Awake()
    {
        // The whole flow runs in this one coroutine, started before any frame is drawn.
        StartCoroutine(StateMachine());

    }

    void OnEnable()
    {
        // Subscribed while enabled, so a completed purchase strips lock overlays from thumbnails
        // already built.
        Helpers.Instance.onPurchaseDone += RemoveLocks;
    }

    void OnDisable()
    {
        // Helpers.Instance may already be gone during teardown, so unsubscribe only when it still
        // exists.
        if (Helpers.Instance != null)
            Helpers.Instance.onPurchaseDone -= RemoveLocks;
    }

    /// <summary>
    /// A lock sits as the single child of a thumbnail's child object (see InitializeThumbnails), so
    /// any thumbnail whose child has exactly one child has that child destroyed; thumbnails without
    /// a lock have none and are skipped.
    /// </summary>
    void RemoveLocks()
    {
        foreach (AssetScroll assetScroll in tutorial.assetScrolls)
        {
            foreach (Thumbnail thumbnail in assetScroll.thumbnails)
            {
                if (thumbnail.child.transform.childCount == 1)
                {
                    Destroy(thumbnail.child.transform.GetChild(0).gameObject); 
                }
            }
        }
    }

    /// <summary>
    /// Drives the tutorial: waits for Initialization, wires Next and Back, then runs NewState for
    /// each state until the state becomes terminal.
    /// </summary>
    IEnumerator StateMachine()
    {
        tutorial.state = TutorialState.init;
        TutorialState previousState = tutorial.state;

        // Blocks until Initialization sees the state leave init, so the Next/Back listeners and
        // NewState never run while the start prompt is up.
        yield return StartCoroutine(Initialization());

        // Next advances by one enum value, but on Characters with no character sprite chosen yet
        // it jumps to Backgrounds instead of Outfits, since the outfit, emotion and pose steps
        // need a character.
        next.onClick.AddListener(() =>
        {
            if (tutorial.state == TutorialState.Characters
                && tutorial.characterRenderers[tutorial.currentCharacter].sprite == null)
            {
                tutorial.state = TutorialState.Backgrounds;
                return;
            }
            // Enum order defines the step order: Bubbles + 1 is Finished, and Finished + 1 is
            // transition, which NewState turns into loading the editor.
            tutorial.state = tutorial.state + 1;
        });
        back.onClick.AddListener(() =>
        {
            // A template without characters starts at Backgrounds, so there is no step before it.
            if (tutorial.state == TutorialState.Backgrounds && !tutorial.characterRenderers.ContainsKey(tutorial.currentCharacter))
                return;
            // From Backgrounds with no character picked, Back returns to Characters rather than
            // Poses, mirroring the skip in Next.
            if (tutorial.state == TutorialState.Backgrounds && tutorial.characterRenderers[tutorial.currentCharacter].sprite == null)
            {
                tutorial.state = TutorialState.Characters;
                return;
            }
            tutorial.state = tutorial.state - 1;
        });

        // NewState returns only after tutorial.state changes, so each pass starts the next state;
        // once terminal, the loop just idles a frame at a time.
        while (true)
        {
            if (tutorial.state != TutorialState.terminal)
                yield return StartCoroutine(NewState(tutorial.state));
            // Yields a frame before checking the state again.
            yield return null;
        }
    }

    /// <summary>
    /// Ends the flow. The state is set to terminal first so StateMachine starts no further state,
    /// positions are normalised before CreatePanel reads them, the panel is stored in
    /// ConfigAndCache.loadedPanel, and build scene 1 loads behind the loading screen.
    /// </summary>
    void LoadPanelEditor()
    {
        tutorial.state = TutorialState.terminal;
        ReformatRendererPositionsForExport();
        ConfigAndCache.loadedPanel = CreatePanel();

        StartCoroutine(Helpers.Instance.LoadSceneWithLoadingScreen(loadingScreen, 1));
    }

    /// <summary>
    /// Sets up one state: handles the two exit states, shows the right scroll and Back button,
    /// rebinds the scroll's thumbnails, then waits until the state changes.
    /// </summary>
    IEnumerator NewState(TutorialState newState)
    {
       
        // transition is reached by pressing Next on Finished (Finished + 1).
        if (newState == TutorialState.transition)
        {
            LoadPanelEditor();
            yield break;
        }

        //if finished, show start prompt
        if (newState == TutorialState.Finished && PlayerPrefs.GetInt("TutorialShown") == 0)
        {
            // Stored before the prompt shows, so later runs skip the start prompt in
            // Initialization and go straight to the editor from Finished.
            PlayerPrefs.SetInt("TutorialShown", 1);
            finalPrompt.gameObject.SetActive(true);
        } else if (newState == TutorialState.Finished) //If we've already shown the tutorial, immediatly go to editor.
        {
            LoadPanelEditor();
            yield break;
        }
       
        // Clamps init and Characters to Characters and hides Back, because there is no earlier
        // step to return to.
        if (newState <= TutorialState.Characters)
        {
            newState = TutorialState.Characters;
            back.gameObject.SetActive(false);
        }
        else {
            back.gameObject.SetActive(true);
        }

        ToggleAssetScrolls();
        // The header shows the enum name, for example "Backgrounds".
        headerText.text = tutorial.state.ToString();

        // Finished, and any other state without a scroll, finds null and skips the loop.
        AssetScroll currentScroll = tutorial.assetScrolls.Find(x => x.state == tutorial.state);
        for (int i = 0; currentScroll != null && i < currentScroll.thumbnails.Length; i++)
        {
            // A for-loop variable is shared by all lambdas created in the loop; copying it gives
            // each listener its own index.
            int cache = i;

            // Clears earlier listeners, including the one InitializeThumbnails added, so
            // revisiting a state does not stack calls to ThumbnailClicked.
            currentScroll.thumbnails[i].button.onClick.RemoveAllListeners();
            currentScroll.thumbnails[i].button.onClick.AddListener(() =>
            {
                // The button's name was set to the sprite name, which the Handle* methods use as a
                // file name.
                ThumbnailClicked(currentScroll.thumbnails[cache].button.name);
            });
        }

        // Objects and Bubbles picks may set the same state again, which does not end this wait, so
        // the scroll stays open for more picks.
        while (tutorial.state == newState)
        {            
            yield return null;
        }
    }

    /// <summary>
    /// Builds renderers, bundles and thumbnails for the current template, sets the first real state
    /// either from the start button or at once, and returns only after the state leaves init.
    /// </summary>
    IEnumerator Initialization()
    {
        //To ensure that all parents to prototype thumbnail are set to same size.
        InitializeGridLayoutScaling();

        // Created here because InitializeCharacterRenderers and InitializeBubbleRenderers add to
        // them; objectRenderers is created inside its own initializer.
        tutorial.characterRenderers = new Dictionary<int, SpriteRenderer>();
        tutorial.outfitRenderers = new Dictionary<int, SpriteRenderer>();
        tutorial.poseRenderers = new Dictionary<int, SpriteRenderer>();
        tutorial.bubbleRendererDict = new Dictionary<int, SpriteRenderer>();

        //Quickly initialize character and object renderers
        InitializeCharacterRenderers();
        InitializeBackgroundRenderers();
        InitializeObjectRenderers();
        InitializeBubbleRenderers();

        //Initialize bundles and thumbnails
        InitializeBundles();
        // Started without waiting, so thumbnails and the background cache load over later frames
        // while the flow continues.
        StartCoroutine(InitializeThumbnails());

        //Initialize the final action buttons
        if (PlayerPrefs.GetInt("TutorialShown") == 0)
        {
            //Wait until we are certain user wants to edit tutorial before showing where to click on the tutorial.
            start.onClick.AddListener(() =>
            {
                // Starts on Characters unless the template's character count equals
                // characterIterations; a template with 0 characters and no iterations counted goes
                // straight to Backgrounds.
                if (templates[currentTemplate].characters != tutorial.characterIterations)
                    tutorial.state = TutorialState.Characters;
                else
                    tutorial.state = TutorialState.Backgrounds;

                headerText.text = tutorial.state.ToString();
                ToggleAssetScrolls();

                // The final prompt buttons are wired once here, in either branch.
                InitializeFinalPrompt();

                startPrompt.SetActive(false);

            });
        }
        else
        {
            // The tutorial was already shown on an earlier run, so the start prompt is skipped and
            // the flow begins at once.
            startPrompt.SetActive(false);

            if (templates[currentTemplate].characters != tutorial.characterIterations)
                tutorial.state = TutorialState.Characters;
            else
                tutorial.state = TutorialState.Backgrounds;

            headerText.text = tutorial.state.ToString();
            ToggleAssetScrolls();

            InitializeFinalPrompt();
        }

        // In the first-run branch this waits for the start button, or for any mouse release
        // through Update.
        while (tutorial.state == TutorialState.init)
        {
            yield return null;
        }
    }

    void InitializeGridLayoutScaling()
    {
        //Have to set the cell scale in code because crossplatform input changes
        //the height of parent to the gridlayout.
        foreach (AssetScroll assetScroll in tutorial.assetScrolls)
        {
            // Height comes from the grid's grandparent rect; the width is fixed at 230.
            float height = assetScroll.parent.parent.GetComponent<RectTransform>().rect.size.y;
            assetScroll.parent.GetComponent<GridLayoutGroup>().cellSize = (new Vector2(230,height));
        }
    }

    void Update()
    {
        // Any left mouse release while still in init acts as pressing start, so a tap anywhere
        // dismisses the start prompt. When TutorialShown is set, the state has already left init
        // before the first Update.
        if (Input.GetMouseButtonUp(0)
            && tutorial.state == TutorialState.init)
        {
            start.onClick.Invoke();
        }
    }

    void InitializeBackgroundRenderers()
    {
        // The background is drawn behind everything with sortingOrder -100.
        tutorial.backgroundRenderer = new GameObject("Background Renderer").AddComponent<SpriteRenderer>();
        tutorial.backgroundRenderer.sortingOrder = -100;
    }

    void InitializeCharacterRenderers()
    {
        // One character group per template slot; characterPositions and characterBaseOrders need
        // at least `characters` entries.
        for (int i = 0; i < templates[currentTemplate].characters; i++)
        {
            SpriteRenderer newCharRenderer = new GameObject("Character Renderer: " + i).AddComponent<SpriteRenderer>();
            SpriteRenderer newOutfitRenderer = new GameObject("Outfit Renderer: " + i).AddComponent<SpriteRenderer>();
            SpriteRenderer newPoseRenderer = new GameObject("Pose Renderer: " + i).AddComponent<SpriteRenderer>();

            // Orders are base+2, base+1 and base+0, so base 10 gives character 12, outfit 11 and
            // pose 10. CreatePanel relies on these gaps staying 1 or 2 above the pose, and
            // CheckForOverallOutfit swaps only the character and outfit values.
            newCharRenderer.sortingOrder = templates[currentTemplate].characterBaseOrders[i] + 2;
            newOutfitRenderer.sortingOrder = templates[currentTemplate].characterBaseOrders[i] + 1;
            newPoseRenderer.sortingOrder = templates[currentTemplate].characterBaseOrders[i] + 0;

            tutorial.characterRenderers.Add(i, newCharRenderer);
            tutorial.outfitRenderers.Add(i, newOutfitRenderer);
            tutorial.poseRenderers.Add(i, newPoseRenderer);

            //Create Character Group
            newCharRenderer.transform.localPosition = templates[currentTemplate].characterPositions[i];
            //Character is parent of pose, and pose is parent of outfit
            newPoseRenderer.transform.parent = newCharRenderer.transform;
            // Only the character renderer carries the template position; pose and outfit sit at
            // its origin and move with it as children.
            newPoseRenderer.transform.localPosition = Vector3.zero;

            newOutfitRenderer.transform.parent = newPoseRenderer.transform;
            newOutfitRenderer.transform.localPosition = Vector3.zero;
        }
    }

    void InitializeObjectRenderers()
    {
        // Keyed by template object name, which must match the object sprite names so that
        // thumbnail clicks find their renderer.
        tutorial.objectRenderers = new Dictionary<string, SpriteRenderer>();

        // objects, objectPositions and objectOrders are parallel lists read by the same index.
        for (int i = 0; i < templates[currentTemplate].objects.Count; i++)
        {
            SpriteRenderer newObjectRenderer = new GameObject("Object Renderer: " + templates[currentTemplate].objects[i]).AddComponent<SpriteRenderer>();
            //Set position from template
            newObjectRenderer.transform.localPosition = templates[currentTemplate].objectPositions[i];
            // Dictionary.Add throws on a repeated key, so template object names must be distinct.
            tutorial.objectRenderers.Add(templates[currentTemplate].objects[i], newObjectRenderer);

            //Set sorting order from template
            newObjectRenderer.sortingOrder = templates[currentTemplate].objectOrders[i];
        }
    }

    void InitializeBubbleRenderers()
    {
        // Bubble renderers are keyed by index, not name, and start with no sprite until
        // HandleBubbleSelection fills one.
        for (int i = 0; i < templates[currentTemplate].bubbles.Count; i++)
        {
            SpriteRenderer newBubbleRenderer = new GameObject("Bubble Renderer: " + templates[currentTemplate].bubbles[i]).AddComponent<SpriteRenderer>();
            //Set position from template
            newBubbleRenderer.transform.localPosition = templates[currentTemplate].bubblePositions[i];
            tutorial.bubbleRendererDict.Add(i, newBubbleRenderer);

            //Set sorting order from template
            newBubbleRenderer.sortingOrder = templates[currentTemplate].bubbleOrders[i];
        }
    }

    /// <summary>
    /// Adds the final prompt actions. Edit and Purchase both export the panel through
    /// LoadPanelEditor, and Purchase also starts the premium purchase.
    /// </summary>
    void InitializeFinalPrompt()
    {
        share.onClick.AddListener(() =>
        {
            Helpers.Instance.Share(Camera.main);
        });

        edit.onClick.AddListener(() =>
        {
            LoadPanelEditor();
        });

        purchase.onClick.AddListener(() =>
        {
            LoadPanelEditor();
            Helpers.Instance.PurchasePremium();
        });
    }

    /// <summary>
    /// For each scroll, loads its bundle if it is not cached and loads matching sprites one by one.
    /// It then builds one thumbnail per sprite, adding a lock overlay on paid items while content
    /// is locked.
    /// </summary>
    IEnumerator InitializeThumbnails()
    {
        for (int i = 0; i < tutorial.assetScrolls.Count; i++)
        {
            AssetScroll assetScroll = tutorial.assetScrolls[i];
            List<Sprite> sprites = new List<Sprite>();

            // Bundles are shared through ConfigAndCache.assetBundles, so one loaded earlier is
            // reused instead of being loaded again.
            if (!ConfigAndCache.assetBundles.ContainsKey(assetScroll.bundleName))
            {
                AssetBundle newBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", assetScroll.bundleName));
                ConfigAndCache.assetBundles.Add(assetScroll.bundleName, newBundle);
            }

            // The background scroll shows only bundle assets named in tutorial.backgrounds.
            if (assetScroll.state == TutorialState.Backgrounds)
            {
                foreach (string assetName in ConfigAndCache.assetBundles[assetScroll.bundleName].GetAllAssetNames())
                {
                    string backgroundName = parseAssetNameFromFullName(assetName);
                    Background patternMatch = tutorial.backgrounds.Find(x => x.fileName == backgroundName);

                    if (patternMatch != null)
                    {
                        // Loaded by short name; each request is awaited before the next, so
                        // sprites keep bundle order.
                        AssetBundleRequest assetLoadRequest = ConfigAndCache.assetBundles[assetScroll.bundleName].LoadAssetAsync<Sprite>(backgroundName);
                        yield return assetLoadRequest;
                        sprites.Add(assetLoadRequest.asset as Sprite);
                    }
                }
            }
            else if (assetScroll.state == TutorialState.Objects)
            {
                foreach (string assetName in ConfigAndCache.assetBundles[assetScroll.bundleName].GetAllAssetNames())
                {
                    string objectName = parseAssetNameFromFullName(assetName);

                    // The object scroll lists only the objects placed by the current template.
                    if (templates[currentTemplate].objects.Contains(objectName))
                    {
                        AssetBundleRequest assetLoadRequest = ConfigAndCache.assetBundles[assetScroll.bundleName].LoadAssetAsync<Sprite>(objectName);
                        yield return assetLoadRequest;
                        sprites.Add(assetLoadRequest.asset as Sprite);
                    }
                }
            }
            else if (assetScroll.state == TutorialState.Bubbles)
            {
                foreach (string assetName in ConfigAndCache.assetBundles[assetScroll.bundleName].GetAllAssetNames())
                {
                    string bubbleName = parseAssetNameFromFullName(assetName);
                    if (templates[currentTemplate].bubbles.Contains(bubbleName))
                    {
                        // Bubbles are loaded by their full asset path.
                        AssetBundleRequest assetLoadRequest = ConfigAndCache.assetBundles[assetScroll.bundleName].LoadAssetAsync<Sprite>(assetName);
                        yield return assetLoadRequest;
                        sprites.Add(assetLoadRequest.asset as Sprite);
                    }
                }
            }
            else {
                // Other scrolls, such as the character steps, show every asset in their bundle.
                foreach (string assetName in ConfigAndCache.assetBundles[assetScroll.bundleName].GetAllAssetNames())
                {
                    AssetBundleRequest assetLoadRequest = ConfigAndCache.assetBundles[assetScroll.bundleName].LoadAssetAsync<Sprite>(assetName);
                    yield return assetLoadRequest;
                    sprites.Add(assetLoadRequest.asset as Sprite);
                }
            }

            // Started once per scroll, but only the first call loads anything; see
            // InitializeBackgroundCache.
            StartCoroutine(InitializeBackgroundCache());

            // Sized to the sprite count so that the count index below fills every slot.
            assetScroll.thumbnails = new Thumbnail[sprites.Count];

            int count = 0;
            foreach (Sprite sprite in sprites)
            {
                //Create new prefab of thumbnail and initialize components
                Thumbnail newThumbnail = CreateNewThumbnail();
                newThumbnail.rectTransform.SetParent(assetScroll.parent, false);
                newThumbnail.icon.sprite = sprite;               
                newThumbnail.button.name = sprite.name;           
                assetScroll.thumbnails[count] = newThumbnail;
                // Every new thumbnail goes first, and locked ones are then moved last, so free
                // items end up reversed ahead of locked items in load order. Loading A free, B
                // locked, C free, D locked gives C, A, B, D.
                newThumbnail.rectTransform.SetAsFirstSibling();

                // Ignores clicks on paid items while content is locked; otherwise forwards the
                // sprite name.
                newThumbnail.button.onClick.AddListener(() =>
                {
                    if (!ConfigAndCache.freeContent.Contains(sprite.name) && ConfigAndCache.locked)
                        return;

                    ThumbnailClicked(sprite.name);
                });

                count++;

                // Paid items get a lock overlay parented under the thumbnail's child object, where
                // RemoveLocks later looks for it.
                if (ConfigAndCache.locked && !ConfigAndCache.freeContent.Contains(sprite.name))
                {
                    Lock newLock = CreateNewLock();
                    newLock.gameObject.transform.SetParent(newThumbnail.child.transform, false);
                    newLock.button.name = sprite.name;
                    newLock.image.sprite = lockSprite;
                    newLock.rectTransform.sizeDelta = newThumbnail.rectTransform.sizeDelta;

                    AspectRatioFitter fitter = newLock.gameObject.AddComponent<AspectRatioFitter>();
                    // Keeps the lock image inside the thumbnail bounds at its own aspect ratio.
                    fitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;

                    // Clicking the lock opens the premium purchase.
                    newLock.button.onClick.AddListener(() =>
                    {
                        Helpers.Instance.PurchasePremium();
                    });

                    newThumbnail.rectTransform.SetAsLastSibling();
                }
            }
        }
    }

    /// <summary>
    /// Takes the last path segment and drops its last four characters, the extension, so
    /// "assets/sprites/objects/lamp.png" gives "lamp". A name shorter than four characters makes
    /// Substring throw.
    /// </summary>
    string parseAssetNameFromFullName(string fullAssetName)
    {
        string[] parts = fullAssetName.Split('/');
        string fileName = parts[parts.Length - 1];
        fileName = fileName.Substring(0, fileName.Length - 4);
        return fileName;
    }

    /// <summary>
    /// Loads the five bundles that the Handle* methods and CreatePanel read by key, each only if it
    /// is not already in the shared cache.
    /// </summary>
    void InitializeBundles()
    {
        if (!ConfigAndCache.assetBundles.ContainsKey("characters"))
        {
            AssetBundle characterBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", "characters"));
            ConfigAndCache.assetBundles.Add("characters", characterBundle);
        }
        if (!ConfigAndCache.assetBundles.ContainsKey("backgrounds"))
        {
            AssetBundle backgroundBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", "backgrounds"));
            ConfigAndCache.assetBundles.Add("backgrounds", backgroundBundle);
        }
        if (!ConfigAndCache.assetBundles.ContainsKey("objects"))
        {
            AssetBundle objectBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", "objects"));
            ConfigAndCache.assetBundles.Add("objects", objectBundle);
        }
        if (!ConfigAndCache.assetBundles.ContainsKey("bubbles"))
        {
            AssetBundle bubbleBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", "bubbles"));
            ConfigAndCache.assetBundles.Add("bubbles", bubbleBundle);
        }

        if (!ConfigAndCache.assetBundles.ContainsKey("bubble prefabs"))
        {
            AssetBundle bubblePrefabBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(
                    Application.streamingAssetsPath, "AssetBundles", "bubble prefabs"));
            ConfigAndCache.assetBundles.Add("bubble prefabs", bubblePrefabBundle);
        }
    }

    IEnumerator InitializeBackgroundCache()
    {
        // The body runs only while the cache is still empty.
        if (backgroundSpriteCache == null || backgroundSpriteCache.Length == 0)
        {
            AssetBundle assetBundle = ConfigAndCache.assetBundles["backgrounds"];
            string[] assets = assetBundle.GetAllAssetNames();

            // One slot for each matching background. The array is assigned before the first yield,
            // so later calls from each scroll see a non-empty cache and skip loading.
            backgroundSpriteCache = new Sprite[assets.Count(a => tutorial.backgrounds.Exists(x => x.fileName + ".png" == a.Split('/').Last()))];

            //Get all assets from this bundle
            int spriteCacheCount = 0;
            // spriteCacheCount advances only on a match, so slots fill in bundle order with no
            // gaps.
            for (int i = 0; i < assets.Length; i++)
            {
                string[] assetPathSeparated = assets[i].Split('/');
                //if its a match...
                if (tutorial.backgrounds.Find(x => x.fileName + ".png" == assetPathSeparated[assetPathSeparated.Length - 1]) != null)
                {
                    // A match needs the file name to equal a background fileName plus ".png"; the
                    // load path expects these assets under assets/sprites/backgrounds/.
                    AssetBundleRequest assetBundleRequest = assetBundle.LoadAssetAsync<Sprite>("assets/sprites/backgrounds/" + assetPathSeparated[assetPathSeparated.Length - 1]);
                    //Load the sprite async
                    yield return assetBundleRequest;


                    // A slot stays null until its load finishes.
                    backgroundSpriteCache[spriteCacheCount] = assetBundleRequest.asset as Sprite;
                    spriteCacheCount++;
                }
            }
        }
        else {
            yield return null;
        }
    }

    /// <summary>
    /// Applies a thumbnail pick for the current step and sets the next step; the new state ends
    /// NewState's wait so that StateMachine moves on.
    /// </summary>
    void ThumbnailClicked(string fileName)
    {
        if (tutorial.state == TutorialState.Characters)
        {
            HandleCharacterSelection(fileName);
            tutorial.state = TutorialState.Outfits;
        }
        else if (tutorial.state == TutorialState.Outfits)
        {
            // The Character entry for currentCharacter is created in HandleCharacterSelection, so
            // these steps expect a character pick first.
            HandleOutfitSelection(tutorial.characters[tutorial.currentCharacter], fileName);
            tutorial.state = TutorialState.Emotions;
        }
        else if (tutorial.state == TutorialState.Emotions)
        {
            HandleEmotionSelection(tutorial.characters[tutorial.currentCharacter], fileName);
            tutorial.state = TutorialState.Poses;
        }
        else if (tutorial.state == TutorialState.Poses)
        {
            HandlePoseSelection(tutorial.characters[tutorial.currentCharacter], fileName);
            tutorial.state = TutorialState.Backgrounds;
        }
        else if (tutorial.state == TutorialState.Backgrounds)
        {
            HandleBackgroundSelection(fileName);
            tutorial.state = TutorialState.Objects;
        }
        else if (tutorial.state == TutorialState.Objects)
        {
            // Each pick or unpick changes objectIterations. With maxObjectCount 2, the first pick
            // gives 1 and stays on Objects, and the second gives 2 and moves to Bubbles.
            HandleObjectSelection(fileName);

            //limit seelction
            if (tutorial.objectIterations != templates[currentTemplate].maxObjectCount)
                tutorial.state = TutorialState.Objects;
            else
                tutorial.state = TutorialState.Bubbles;

        }
        else if (tutorial.state == TutorialState.Bubbles)
        {
            // The state stays on Bubbles here; the step advances from the input field's end-edit
            // handler.
            HandleBubbleSelection(fileName);
        }
    }

    /// <summary>
    /// The first pick for a bubble sets its sprite and instantiates the text prefab under it. Later
    /// picks only swap the sprite and reuse the existing input field. Either way the field is
    /// focused, and its end-edit counts one finished bubble.
    /// </summary>
    void HandleBubbleSelection(string fileName)
    {
        if (tutorial.bubbleRendererDict[tutorial.currentBubble].sprite == null)
        {
            //load image for bubble
            tutorial.bubbleRendererDict[tutorial.currentBubble].sprite = ConfigAndCache.assetBundles["bubbles"]
                .LoadAsset<Sprite>("assets/sprites/bubbles/" + fileName + "-medium.png");

            //Increase sorting order
            tutorial.bubbleRendererDict[tutorial.currentBubble].sortingOrder = 100;

            //Instantiate object with inputfield child, set all parameters
            GameObject bubblePrefab = Instantiate(ConfigAndCache.assetBundles["bubble prefabs"]
                .LoadAsset<GameObject>("assets/prefabs/bubbles/bubble-" + fileName.Split('_')[0] + "-medium.prefab"));
            // The prefab name uses the part of the file name before the first underscore. Its
            // Canvas is drawn one above the bubble sprite (order 101), so the text shows on top.
            bubblePrefab.GetComponent<Canvas>().sortingOrder = tutorial.bubbleRendererDict[tutorial.currentBubble].sortingOrder + 1;
            bubblePrefab.transform.SetParent(tutorial.bubbleRendererDict[tutorial.currentBubble].transform, false);
                     
            // The prefab's first child holds the InputField; CreatePanel reads the text at the
            // same child path.
            input = bubblePrefab.transform.GetChild(0).GetComponent<InputField>();               
            input.transform.Find("Placeholder").GetComponent<Text>().text = string.Empty;         
        }
        else {
            //load image for bubble
            tutorial.bubbleRendererDict[tutorial.currentBubble].sprite = ConfigAndCache.assetBundles["bubbles"]
                .LoadAsset<Sprite>("assets/sprites/bubbles/" + fileName + "-medium.png");

            //Increase sorting order
            tutorial.bubbleRendererDict[tutorial.currentBubble].sortingOrder = 100;

        }
        //Set input field in focus
        input.enabled = true;
        input.interactable = true;
        input.ActivateInputField();

        //Go to next state when input received. One listener per input, however many picks came before.
        input.onEndEdit.RemoveAllListeners();
        // With maxBubbleCount 2, the first end-edit leaves the state on Bubbles and the second
        // sets Finished; if the count never equals the max, the flow stays on Bubbles.
        input.onEndEdit.AddListener((string s) =>
        {          
            tutorial.bubbleIterations++;
            if (tutorial.bubbleIterations != templates[currentTemplate].maxBubbleCount)
                tutorial.state = TutorialState.Bubbles;
            else
                tutorial.state = TutorialState.Finished;

        });
    }

    /// <summary>
    /// Shifts the scene so the background sits at the origin, moving every character, object and
    /// bubble by the same offset to keep the layout, and puts the camera where the old origin
    /// lands.
    /// </summary>
    void ReformatRendererPositionsForExport()
    {
        //Set all values to xy = 0
        Vector3 offsetWRTCamera = -tutorial.backgroundRenderer.transform.localPosition;
        // With the background at (3, 2), the camera goes to (-3, -2, -10) and each renderer moves
        // by (-3, -2). The camera z of -10 keeps it in front of the sprites, and z is reset to 0
        // so the shift below changes only x and y.
        offsetWRTCamera.z = -10;
        Camera.main.transform.localPosition = offsetWRTCamera;
        offsetWRTCamera.z = 0;

        // Only character roots move; pose and outfit renderers are their children and follow.
        foreach (KeyValuePair<int, SpriteRenderer> pair in tutorial.characterRenderers)
        {
            pair.Value.transform.localPosition += offsetWRTCamera;
        }
        foreach (KeyValuePair<string, SpriteRenderer> pair in tutorial.objectRenderers)
        {
            pair.Value.transform.localPosition += offsetWRTCamera;
        }
        foreach (KeyValuePair<int, SpriteRenderer> pair in tutorial.bubbleRendererDict)
        {
            pair.Value.transform.localPosition += offsetWRTCamera;
        }

        tutorial.backgroundRenderer.transform.localPosition = Vector3.zero;               
    }
    

    /// <summary>
    /// Builds the exported Panel from the renderers. It holds the background, one character asset
    /// from all complete character groups, the filled objects, and the bubbles with text, all
    /// renumbered by draw order, plus the camera state.
    /// </summary>
    Panel CreatePanel(){
        
        //Create panel object
        Panel newPanel = new Panel();

        //Export background
        if (tutorial.backgroundRenderer.sprite != null)
        {
            // global:: picks the top-level Background type, not the nested
            // TutorialManager.Background.
            global::Background bg = new global::Background(tutorial.backgroundRenderer.sprite);
            newPanel.SetBackground(bg);
        }

        List<Asset> assets = new List<Asset>();

        //Export characters
        List<Sprite> characterComponents = new List<Sprite>();
        // Slots are ordered back to front by sorting order offset from the pose.
        Sprite[] tempComponents = new Sprite[3];
        for(int i = 0; i < templates[currentTemplate].characters; i++)
        {
            // A group missing any of its pose, outfit or character sprite is left out.
            if (tutorial.poseRenderers[i].sprite == null)
                continue;
            if (tutorial.outfitRenderers[i].sprite == null)
                continue;
            if (tutorial.characterRenderers[i].sprite == null)
                continue;

            tempComponents[0] = tutorial.poseRenderers[i].sprite;
            // The index is the order gap to the pose: by default outfit 1 and character 2, and
            // after the overall swap outfit 2 and character 1. The array thus lists the pose, then
            // the lower layer, then the upper one.
            tempComponents[tutorial.outfitRenderers[i].sortingOrder - tutorial.poseRenderers[i].sortingOrder] = tutorial.outfitRenderers[i].sprite;
            tempComponents[tutorial.characterRenderers[i].sortingOrder - tutorial.poseRenderers[i].sortingOrder] = tutorial.characterRenderers[i].sprite;

            // AddRange copies the three entries, so reusing the array for the next group keeps the
            // earlier ones.
            characterComponents.AddRange(tempComponents);            
        }

        if (characterComponents.Count > 0)
        {
            // One WizardCharacter carries every complete group's sprites, three per group, but
            // takes its traits, position and order from character 0.
            WizardCharacter newWizardCharacter = new WizardCharacter(characterComponents,
                                                                     tutorial.characters[0].face,
                                                                     tutorial.characters[0].pose,
                                                                     tutorial.characters[0].emotion,
                                                                     tutorial.characters[0].outfit,
                                                                     tutorial.characters[0].skin_color,
                                                                     tutorial.characters[0].defaultOutfit,
                                                                     tutorial.characterRenderers[0].transform.localPosition,
                                                                     tutorial.poseRenderers[0].sortingOrder);

            assets.Add(newWizardCharacter);
        }
        

        //Export objects
        foreach (KeyValuePair<string, SpriteRenderer> pair in tutorial.objectRenderers)
        {
            // Objects never picked, or picked and then unpicked, have no sprite and are skipped.
            if (pair.Value.sprite == null)
                continue;

            PObject newObj = new PObject(pair.Value.sprite, pair.Value.transform.localPosition, pair.Value.sortingOrder);
            assets.Add(newObj);
        }

        //Export bubbles
        foreach (KeyValuePair<int, SpriteRenderer> pair in tutorial.bubbleRendererDict)
        {
            // Only bubbles that got a prefab from HandleBubbleSelection have a child, so untouched
            // slots are skipped.
            if (pair.Value.transform.childCount > 0)
            {
                string text = pair.Value.transform.GetChild(0).GetChild(0).GetComponent<InputField>().text;
                Speechbubble newObj = new Speechbubble(pair.Value.sprite, text, pair.Value.transform.localPosition, pair.Value.sortingOrder);
                assets.Add(newObj);
            }
        }

        //Set their sorting order.
        List<Asset> sortedAssets = assets.OrderBy(a => a.sortingOrder).ToList();

        // Renumbers to 0..n-1 by rank, so orders 100, 5 and 12 become 2, 0 and 1. OrderBy is
        // stable, so ties keep insertion order: character, then objects, then bubbles.
        for (int i = 0; i < sortedAssets.Count; i++)
            sortedAssets[i].sortingOrder = i;

        newPanel.assets = sortedAssets;

        // Camera position and size are read after ReformatRendererPositionsForExport has moved the
        // camera.
        PanelCamera panelCamera = new PanelCamera(newPanel, Camera.main.transform.localPosition, Camera.main.orthographicSize);
        newPanel.camera = panelCamera;

        return newPanel;
    }

    /// <summary>
    /// Toggles an object. Clicking an object already placed removes it, resets its icon to opaque
    /// white and lowers the count. Otherwise the sprite is loaded, the icon is dimmed to 20% alpha
    /// and the count rises.
    /// </summary>
    void HandleObjectSelection(string fileName)
    {
        //Toggle object on
        if (tutorial.objectRenderers[fileName].sprite)
        {
            tutorial.objectRenderers[fileName].sprite = null;

            AssetScroll objectScroll = tutorial.assetScrolls.Find(x => x.state == TutorialState.Objects);
            // Finds the thumbnail by GameObject name, which equals the sprite name set through
            // button.name, then takes its icon child.
            objectScroll.parent.Find(fileName).GetChild(0).GetComponent<Image>().color = Color.white;

            tutorial.objectIterations--;
            return;
        }

        tutorial.objectRenderers[fileName].sprite = ConfigAndCache.assetBundles["objects"]
            .LoadAsset<Sprite>("assets/sprites/objects/" + fileName + ".png");

        AssetScroll objectScroll2 = tutorial.assetScrolls.Find(x => x.state == TutorialState.Objects);
        objectScroll2.parent.Find(fileName).GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
        tutorial.objectIterations++;        
    }

    void HandleBackgroundSelection(string fileName)
    {
        //set each picture in the cache and change renderer location to chosen background
        for (int i = 0; i < backgroundSpriteCache.Length; i++)
        {
            // Every cache slot must be filled before a background is clicked.
            if (fileName == backgroundSpriteCache[i].name)
            {
                tutorial.backgroundRenderer.sprite = backgroundSpriteCache[i];
                // The position comes from tutorial.backgrounds at the same index as the matched
                // cache slot.
                tutorial.backgroundRenderer.transform.localPosition = tutorial.backgrounds[i].position;
            }
        }
    }

    /// <summary>
    /// Only the emotion part of the character sprite path changes; the path still uses
    /// defaultOutfit rather than the chosen outfit.
    /// </summary>
    void HandleEmotionSelection(Character character, string fileName)
    {
        AssetBundle characterBundle = ConfigAndCache.assetBundles["characters"];

        character.emotion = fileName;

        tutorial.characterRenderers[tutorial.currentCharacter].sprite = characterBundle
            .LoadAsset<Sprite>("assets/sprites/wizard/char/" + character.face + "_" + character.skin_color + "_" + character.emotion + "_" + character.defaultOutfit + ".png");
    }

    /// <summary>
    /// Outfit sprites exist per pose, so the path combines the outfit with the current pose.
    /// </summary>
    void HandleOutfitSelection(Character character, string fileName)
    {
        AssetBundle characterBundle = ConfigAndCache.assetBundles["characters"];

        character.outfit = fileName;
        tutorial.outfitRenderers[tutorial.currentCharacter].sprite = characterBundle
            .LoadAsset<Sprite>("assets/sprites/wizard/outfit/" + character.outfit + "_" + character.pose + ".png");
        // Layering is checked again, since an overall outfit draws over the character.
        CheckForOverallOutfit(character);
    }

    /// <summary>
    /// A pose change reloads both the body and the outfit sprite, since outfit files are per pose.
    /// </summary>
    void HandlePoseSelection(Character character, string fileName)
    {
        character.pose = fileName;
        tutorial.poseRenderers[tutorial.currentCharacter].sprite = ConfigAndCache.assetBundles["characters"]
            .LoadAsset<Sprite>("assets/sprites/wizard/body/" + character.pose + "_" + character.skin_color + ".png");

        tutorial.outfitRenderers[tutorial.currentCharacter].sprite = ConfigAndCache.assetBundles["characters"]
            .LoadAsset<Sprite>("assets/sprites/wizard/outfit/" + character.outfit + "_" + character.pose + ".png");
    }

    /// <summary>
    /// Creates the characters dictionary and the entry for currentCharacter on first use, then
    /// fills that entry from the clicked file name.
    /// </summary>
    void HandleCharacterSelection(string fileName)
    {
        if (tutorial.characters == null)
            tutorial.characters = new Dictionary<int, Character>();

        if (!tutorial.characters.ContainsKey(tutorial.currentCharacter))
            tutorial.characters.Add(tutorial.currentCharacter, new Character());

        SetNewCharacter(tutorial.characters[tutorial.currentCharacter], fileName);        
    }

    /// <summary>
    /// Parses a file name of the form face_skin_emotion_outfit: "a_b_c_d" gives face a, skin b,
    /// emotion c and outfit d, which is also stored as defaultOutfit. Fewer than four parts throws.
    /// The pose starts as arms-on-hips, and all three layers are loaded.
    /// </summary>
    void SetNewCharacter(Character character, string fileName)
    {
        string[] img = fileName.Split('_');

        character.defaultOutfit = img[3];
        character.face = img[0];
        character.skin_color = img[1];
        character.emotion = img[2];
        character.outfit = img[3];
        character.pose = "arms-on-hips";

        tutorial.characterRenderers[tutorial.currentCharacter].sprite = ConfigAndCache.assetBundles["characters"]
            .LoadAsset<Sprite>("assets/sprites/wizard/char/" + character.face + "_" + character.skin_color + "_" + character.emotion + "_" + character.defaultOutfit + ".png");
        tutorial.poseRenderers[tutorial.currentCharacter].sprite = ConfigAndCache.assetBundles["characters"]
            .LoadAsset<Sprite>("assets/sprites/wizard/body/" + character.pose + "_" + character.skin_color + ".png");
        tutorial.outfitRenderers[tutorial.currentCharacter].sprite = ConfigAndCache.assetBundles["characters"]
            .LoadAsset<Sprite>("assets/sprites/wizard/outfit/" + character.outfit + "_" + character.pose + ".png");
        CheckForOverallOutfit(character);
    }

    /// <summary>
    /// Keeps the outfit and character layers in order: overall outfits draw above the character,
    /// others below. It swaps only when the order is wrong, so with base 10 an overall turns
    /// character 12 and outfit 11 into outfit 12 and character 11, and a later non-overall swaps
    /// them back.
    /// </summary>
    void CheckForOverallOutfit(Character character)
    {
        //Unique case for this tutorial manager, just in case
        if (character.outfit.Contains("overall"))
        {
            //If char is in front
            if (tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder > tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder)
            {
                int outfitTempOrder = tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder;
                tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder =
                   tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder;
                tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder = outfitTempOrder;
            }
        }
        else
        {
            //If char is in back
            if (tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder < tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder)
            {
                int outfitTempOrder = tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder;
                tutorial.outfitRenderers[tutorial.currentCharacter].sortingOrder = tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder;
                tutorial.characterRenderers[tutorial.currentCharacter].sortingOrder = outfitTempOrder;
            }
        }
    }

    /// <summary>
    /// Shows only the scroll whose state matches; on a state with no scroll, such as Finished, all
    /// are hidden.
    /// </summary>
    void ToggleAssetScrolls()
    {
        foreach (AssetScroll asset in tutorial.assetScrolls)
        {           
            if (asset.state == tutorial.state)
                asset.grandParent.SetActive(true);
            if (asset.state != tutorial.state)
                asset.grandParent.SetActive(false);
        }
    }


    //--------------- Initialization Functions -----------------

    public Thumbnail CreateNewThumbnail()
    {
        // Copies the prototype, which needs an Image and Button on its root and an Image on its
        // first child; that child serves as the icon and as the lock parent.
        Thumbnail newThumbnail = new Thumbnail();
        newThumbnail.gameObject = Instantiate(tutorial.thumbnailPrototype.gameObject);     

        newThumbnail.background = newThumbnail.gameObject.GetComponent<Image>();
        newThumbnail.rectTransform = newThumbnail.gameObject.GetComponent<RectTransform>();

        newThumbnail.child = newThumbnail.rectTransform.transform.GetChild(0).gameObject; //gameobject of prototype child.
        newThumbnail.icon = newThumbnail.child.GetComponent<Image>();
        newThumbnail.button = newThumbnail.gameObject.GetComponent<Button>();

        return newThumbnail;
    }

    /// <summary>
    /// Builds a lock overlay from scratch; the RectTransform is added first so the UI components
    /// sit on a rect.
    /// </summary>
    public Lock CreateNewLock()
    {
        Lock newLock = new Lock();
        newLock.gameObject = new GameObject("Lock");
        newLock.rectTransform = newLock.gameObject.AddComponent<RectTransform>();
        newLock.button = newLock.gameObject.AddComponent<Button>();
        newLock.image = newLock.gameObject.AddComponent<Image>();
        newLock.image.preserveAspect = true;
        // As a raycast target, the lock receives clicks over the icon, and its own button handles
        // them.
        newLock.image.raycastTarget = true;

        return newLock;
    }

    /// <summary>
    /// Tutorial-wide state; the serialized fields come from the Inspector, while renderers,
    /// characters and counters are filled at runtime.
    /// </summary>
    [System.Serializable]
    public class Tutorial
    {
        public TutorialState state;
        public SpriteRenderer backgroundRenderer { get; set; }

        public List<Background> backgrounds;
        public List<AssetScroll> assetScrolls;
        public GameObject thumbnailPrototype;

        /// <summary>
        /// Key is the character #
        /// </summary>
        public Dictionary<int, Character> characters { get; set; }

        /// <summary>
        /// Character, outfit and pose renderers share the keys 0..characters-1 from
        /// InitializeCharacterRenderers.
        /// </summary>
        public Dictionary<int, SpriteRenderer> characterRenderers;
        public Dictionary<int, SpriteRenderer> outfitRenderers;
        public Dictionary<int, SpriteRenderer> poseRenderers;
        public Dictionary<int, SpriteRenderer> bubbleRendererDict;
        public Dictionary<string, SpriteRenderer> objectRenderers;

        /// <summary>
        /// Key into the renderer dictionaries for the character and the bubble being edited.
        /// </summary>
        public int currentCharacter { get; set; }
        public int currentBubble { get; set; }

        /// <summary>
        /// characterIterations is compared with the template's character count to pick the first
        /// step; objectIterations and bubbleIterations count picks against maxObjectCount and
        /// maxBubbleCount.
        /// </summary>
        public int characterIterations { get; set; }
        public int objectIterations { get; set; }
        public int bubbleIterations { get; set; }
    }

    /// <summary>
    /// One panel layout; the lists under each MATCH INDEXES header are parallel and read with the
    /// same index.
    /// </summary>
    [System.Serializable]
    public class Template
    {
        public string templateName;

        /// <summary>
        /// Both limits are checked with !=, so a count must land exactly on them for the flow to
        /// move on.
        /// </summary>
        public int maxBubbleCount, maxObjectCount;

        [Header("MATCH INDEXES")]
        //Characters
        public int characters;
        public List<Vector3> characterPositions;
        public List<int> characterBaseOrders;

        [Header("MATCH INDEXES")]
        //Objects
        public List<string> objects;
        public List<Vector3> objectPositions;
        public List<int> objectOrders;

        [Header("MATCH INDEXES")]
        //Bubbles
        public List<string> bubbles;
        public List<Vector3> bubblePositions;
        public List<int> bubbleOrders;
    }

    /// <summary>
    /// fileName has no extension; ".png" is appended when matching bundle assets.
    /// </summary>
    [System.Serializable]
    public class Background
    {
        public string fileName;
        public Vector3 position;
    }

    /// <summary>
    /// One thumbnail strip: the bundle to load, the step it belongs to, the grid parent for
    /// thumbnails, and the grandParent object that is toggled on and off.
    /// </summary>
    [System.Serializable]
    public class AssetScroll
    {
        public string bundleName;
        public TutorialState state;
        public Transform parent;
        public GameObject grandParent;
        public Thumbnail[] thumbnails;
    }

    /// <summary>
    /// child is the thumbnail's first child; it holds the icon Image and any lock overlay.
    /// </summary>
    [System.Serializable]
    public class Thumbnail
    {
        public GameObject gameObject;
        public RectTransform rectTransform;
        public Button button;
        public Image background;
        public GameObject child;
        public Image icon;
    }

    [System.Serializable]
    public class Lock
    {
        public GameObject gameObject;
        public RectTransform rectTransform;
        public Button button;
        public Image image;
    }

    [System.Serializable]
    public class Character
    {
        public string face;
        public string pose;
        public string emotion;
        public string outfit;
        public string skin_color;
        public string defaultOutfit;
    }

    /// <summary>
    /// Order matters: Next and Back add and subtract one, NewState compares with &lt;=, and
    /// transition and terminal follow Finished.
    /// </summary>
    public enum TutorialState
    {
        init,
        Characters, Outfits, Emotions, Poses, Backgrounds, Objects, Bubbles, Finished,
        transition,
        terminal
    }
}
