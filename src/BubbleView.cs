/*
 * Draws a bubble sprite through the base view and keeps an input field prefab, loaded from an
 * asset bundle, layered on top of it. Render derives a bubble key from the sprite name and reuses
 * the current prefab while the key matches. When the key changes, it replaces the prefab and
 * carries the typed text over. The prefab's canvas always sits one sorting step above the base
 * sprite, and editing switches the field on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleView : RenderView {

    /// <summary>
    /// Current prefab instance; its name, the prefab name plus Unity's "(Clone)" suffix, is how
    /// Render tells whether it still matches the sprite.
    /// </summary>
    private GameObject inputFieldContainer;
    private InputField inputField;

    public override void Render(Sprite s, Vector3 position, int order) {
        base.Render(s, position, order);
        float GAP_Y = 0;
        float GAP_X = 0;
        // Example: a sprite named "round_x-small" gives type "round", size "small" and key
        // "round-small"; a name without '-' makes the second split throw.
        string type = s.name.Split('_')[0];
        string size = s.name.Split('-')[1];
        string bubbleName = type + "-" + size;
        if (inputFieldContainer == null) {
            InstantiateBubbleInputFieldPrefab(bubbleName, GAP_Y, order);
        }
        else if (inputFieldContainer.name != "bubble-" + bubbleName + "(Clone)") {
            Destroy(inputFieldContainer);
            string text = inputField.text;
            InstantiateBubbleInputFieldPrefab(bubbleName, GAP_Y, order);
            inputField.text = text;
        }
        else {
            // Same prefab, so only sorting and position are refreshed: with order 2 the sprite
            // sorts at 6 and the canvas at 7.
            inputFieldContainer.GetComponent<Canvas>().sortingOrder = order * SORTING_ORDER_INTERVAL + 1;
            inputFieldContainer.transform.localPosition = new Vector2(GAP_X, GAP_Y);
        }

        if (inputField.text == string.Empty) {
            inputField.placeholder.gameObject.SetActive(active);
        }
    }

    private void InstantiateBubbleInputFieldPrefab(string name, float y, int order) {
        // Create input field for the bubble
        if (!ConfigAndCache.assetBundles.ContainsKey("bubble prefabs")) {
            AssetBundle assetBundle = AssetBundle.LoadFromFile(Helpers.Instance.CombinePaths(Application.streamingAssetsPath, "AssetBundles", "bubble prefabs"));
            ConfigAndCache.assetBundles.Add("bubble prefabs", assetBundle);
        }
        inputFieldContainer = Instantiate(ConfigAndCache.assetBundles["bubble prefabs"].LoadAsset<GameObject>("assets/prefabs/bubbles/bubble-" + name + ".prefab"));
        inputFieldContainer.GetComponent<Canvas>().sortingOrder = order * SORTING_ORDER_INTERVAL + 1;
        // Passing false keeps local values, so the prefab follows this view's transform, which
        // Scale later resizes and moves.
        inputFieldContainer.transform.SetParent(transform, false);
        inputField = inputFieldContainer.transform.GetChild(0).GetComponent<InputField>();
        // Ending an edit disables the field; the returned text is not used here.
        inputField.onEndEdit.AddListener((string t) => {
            DeactivateInputField();
        });
    }

    public override void ChangeOrder(int sortingOrder) {
        spriteRenderers[0].sortingOrder = sortingOrder * SORTING_ORDER_INTERVAL;
        inputFieldContainer.GetComponent<Canvas>().sortingOrder = sortingOrder * SORTING_ORDER_INTERVAL + 1;
    }

    public override void ActivateInputField(string text) {
        inputField.text = text;
        inputField.enabled = true;
        inputField.ActivateInputField();
    }

    public override void SetInputFieldText(string text) {
        inputField.text = text;
    }

    public override string DeactivateInputField() {
        string text = inputField.text;
        inputField.DeactivateInputField();
        inputField.enabled = false;
        return text;
    }

    public override void Highlight(bool active) {
        base.Highlight(active);
        inputField.placeholder.gameObject.SetActive(active);
    }

    public override Vector3 Scale(float amount, Vector3 viewportPosition) {
        // The container's parent is this view's transform, so the whole bubble is scaled and
        // placed at the world point for the viewport position.
        inputFieldContainer.transform.parent.localScale = new Vector3(amount, amount);
        Vector3 spritePosition = Camera.main.ViewportToWorldPoint(viewportPosition);
        inputFieldContainer.transform.parent.localPosition = spritePosition;
        return spritePosition;
    }
}
