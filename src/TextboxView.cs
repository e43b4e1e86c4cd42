/*
 * Drives a reusable UI text box built around an InputField: it is set up once through Initialize,
 * shown by Render, and reset and hidden by Destroy instead of being removed. Entering edit mode
 * lifts the field's grandparent, and ending an edit lowers it again. While highlighted, the
 * field's background pulses unless editing is under way, and hit tests rely on a camera found by
 * tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextboxView : MonoBehaviour {
    private InputField inputField;
    private GameObject inputFieldContainer;
    private GameObject toolbar;
    private bool active;
    private bool inEditMode;
    /// <summary>
    /// Camera that draws the text box canvas, needed in Contains to map screen points into the
    /// field's rect.
    /// </summary>
    private Camera textBoxCam;

    /// <summary>
    /// Font sizes picked by index; Destroy resets to index 0, so the array must not be empty.
    /// </summary>
    public int[] fontSizes {
        get;
        private set;
    }

    public virtual void Initialize(InputField inputField, GameObject inputFieldContainer, GameObject toolbar, int[] fontSizes) {
        // Must run before any other member, since they all use the fields set here; throws if no
        // object carries the TextboxCamera tag.
        textBoxCam = GameObject.FindGameObjectWithTag("TextboxCamera").GetComponent<Camera>();
        this.toolbar = toolbar;
        this.fontSizes = fontSizes;
        this.inputField = inputField;
        this.inputFieldContainer = inputFieldContainer;

        // Ending an edit, whether by submit or focus loss, always leaves edit mode.
        this.inputField.onEndEdit.AddListener((string t) => {
            ExitEditMode();
        });
    }

    public void ActivateInputField() {
        inEditMode = true;
        // Raises the box by 800 local units times the aspect correction factor while typing;
        // ExitEditMode puts it back at zero.
        inputField.transform.parent.parent.localPosition = new Vector2(0, 800 * ConfigAndCache.aspectRatioCorrectionFactor);
        inputField.enabled = true;
        inputField.interactable = true;
        inputField.ActivateInputField();
    }

    private void ExitEditMode() {
        inEditMode = false;
        inputField.transform.parent.parent.localPosition = new Vector2(0, 0);
    }

    public void ChangeOrder(int sortingOrder) {

    }

    public string GetInputFieldText() {
        return inputField.text;
    }

    /// <summary>
    /// Returns the typed text and leaves the field disabled and non-interactive until
    /// ActivateInputField.
    /// </summary>
    public string DeactivateInputField() {
        string text = inputField.text;
        inputField.DeactivateInputField();
        inputField.enabled = false;
        inputField.interactable = false;
        return text;
    }

    /// <summary>
    /// Resets rather than removes, so Render can show the same box again with the first font size
    /// and empty text.
    /// </summary>
    public void Destroy() {
        active = false;
        inputField.textComponent.fontSize = fontSizes[0];
        inputField.text = string.Empty;
        inputField.DeactivateInputField();
        inputField.enabled = false;
        inputFieldContainer.SetActive(false);
        inEditMode = false;
        toolbar.SetActive(false);
    }

    public void Flip(bool flipped) {

    }

    public void Highlight(bool active) {
        this.active = active;
        if (this.active) {
            StartCoroutine(FlashActive());
            toolbar.SetActive(true);
        }
        else {
            toolbar.SetActive(false);
        }
        // Placeholder visibility follows the highlight state here.
        inputField.placeholder.gameObject.SetActive(active);
    }

    public void Move(Vector3 position) {

    }

    public void Render(Sprite s, Vector3 position, int order) {

    }

    public void SetInputFieldText(string text) {
        inputField.text = text;
    }

    public bool Contains(Vector3 position) {
        // While editing, every point counts as inside, so input keeps going to this box.
        if (inEditMode) {
            return true;
        }
        // Translate world position to screen position
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);
        // The field is drawn by the text box camera rather than the main one, so that camera is
        // used for the rect test.
        return RectTransformUtility.RectangleContainsScreenPoint(inputField.GetComponent<RectTransform>(), new Vector2(screenPosition.x, screenPosition.y), textBoxCam);
    }

    public void Render() {
        inputFieldContainer.SetActive(true);
        if (inputField.text == string.Empty) {
            inputField.placeholder.gameObject.SetActive(active);
        }
    }

    public void SetFontSize(int fontSize) {
        // Out-of-range indices are ignored: with sizes {20, 30, 40}, index 1 sets 30 and index 3
        // does nothing. The field is enabled only for the change and is always left disabled.
        if (fontSize >= 0 && fontSize < fontSizes.Length) {
            inputField.shouldHideMobileInput = true;
            inputField.enabled = true;
            inputField.textComponent.fontSize = fontSizes[fontSize];
            inputField.enabled = false;
            inputField.shouldHideMobileInput = false;
        }
    }

    IEnumerator FlashActive() {
        // Reset color
        Image image = inputField.GetComponent<Image>();
        image.color = Color.white;
        bool turnAround = false;
        float speed = 2f;
        // Same pulse as the sprite views but on the field's Image; edit mode holds it white and
        // resets the direction so the pulse restarts toward red.
        while (active) {
            if (!inEditMode) {
                if (image.color.b <= 0.25f) {
                    turnAround = true;
                }
                else if (image.color.b >= 1) {
                    turnAround = false;
                }

                if (!turnAround) {
                    image.color = Vector4.MoveTowards(image.color, new Vector4(1, 0.25f, 0.25f, 1f), Time.deltaTime * speed);
                }
                else {
                    image.color = Vector4.MoveTowards(image.color, Vector4.one, Time.deltaTime * speed);
                }
            }
            else {
                image.color = Color.white;
                turnAround = false;
            }
            yield return null;
        }
        // Restores white once the highlight ends.
        image.color = Color.white;
        yield return null;
    }
}
