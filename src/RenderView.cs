/*
 * Base sprite view that lays out one or more renderers, maps a logical order to a band of sorting
 * orders, pulses a red tint while highlighted and toggles a toolbar. Awake puts the object's own
 * renderer at index 0; SetSpriteCount appends nested renderers and must run before the list form
 * of Render. InitializeToolbar has to precede Highlight and Destroy, which both touch the toolbar.
 * Positioning, scaling and input field members are overridable so subclasses can keep extra
 * objects in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public abstract class RenderView : MonoBehaviour, IRenderer {

    public List<SpriteRenderer> spriteRenderers; // [0] = base sprite
    public bool active;
    public GameObject toolbar;
    /// <summary>
    /// Each logical order owns three consecutive sorting orders: order 4 starts at 12, so three
    /// sprites use 12, 13 and 14 and stay below order 5.
    /// </summary>
    protected readonly int SORTING_ORDER_INTERVAL = 3;

    public virtual void InitializeToolbar(GameObject toolbar) {
        this.toolbar = toolbar;
    }

    public virtual void Awake() {
        spriteRenderers = new List<SpriteRenderer>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderers.Add(spriteRenderer);
    }

    public virtual void ChangeOrder(int order) {
        int sortingOrder = order * SORTING_ORDER_INTERVAL;
        for (int i = 0; i < spriteRenderers.Count; i++) {
            spriteRenderers[i].sortingOrder = sortingOrder + i;
        }
    }

    public virtual void Destroy() {
        // Index 0 is this object's own renderer, so this removes the whole view together with its
        // nested child sprites.
        Destroy(spriteRenderers[0].gameObject);
        toolbar.SetActive(false);
    }

    public virtual void Highlight(bool active) {
        this.active = active;
        if (this.active) {
            // The coroutine keeps running until active is false, then restores white.
            StartCoroutine(FlashActive(gameObject));
            toolbar.SetActive(true);
        }
        else {
            toolbar.SetActive(false);
        }
    }

    public virtual void Flip(bool flipped) {
        foreach (SpriteRenderer sr in spriteRenderers) {
            sr.flipX = flipped;
        }
    }

    public virtual void Move(Vector3 position) {
        // Depth is flattened to zero so every view sits on the same plane.
        transform.position = new Vector3(position.x, position.y, 0);
    }

    public virtual Vector3 UpdatePosition(Vector3 position) {
        // Input is in viewport units, 0 to 1 across the main camera's view, with z read as
        // distance from the camera.
        Vector3 spritePosition = Camera.main.ViewportToWorldPoint(position);
        transform.position = spritePosition;
        return spritePosition;
    }

    public bool Contains(Vector3 position) {
        return false;
    }

    private IEnumerator FlashActive(GameObject g) {
        // Reset color
        bool turnAround = false;
        float speed = 2f;
        foreach (SpriteRenderer sr in spriteRenderers) {
            sr.color = Color.white;
        }
        
        while (active) {
            foreach (SpriteRenderer sr in spriteRenderers) {
                // Only the blue channel steers the pulse: near 0.25 it heads back to white, at
                // full it heads to the red tint; at speed 2, one 0.75 leg takes about 0.375
                // seconds.
                if (sr.color.b <= 0.25f) {
                    turnAround = true;
                }
                else if (sr.color.b >= 1) {
                    turnAround = false;
                }

                if (!turnAround) {
                    sr.color = Vector4.MoveTowards(sr.color, new Vector4(1, 0.25f, 0.25f, 1f), Time.deltaTime * speed);
                }
                else {
                    sr.color = Vector4.MoveTowards(sr.color, Vector4.one, Time.deltaTime * speed);
                }
                // Yielding inside the renderer loop steps one renderer per frame, and all
                // renderers share a single direction flag.
                yield return null;
            }
        }

        foreach (SpriteRenderer sr in spriteRenderers) {
            sr.color = Color.white;
        }
        yield return null;
    }

    public virtual void SetSpriteCount(int sprites) {
        GameObject newSpriteGameObject = gameObject;
        // Starting at 1 counts the base renderer, so 3 adds two objects and 1 or less adds none;
        // each new object is parented under the previous one, forming a chain that moves with this
        // view.
        for (int i = 1; i < sprites; i++) {
            GameObject spriteGameObject = new GameObject();
            spriteRenderers.Add(spriteGameObject.AddComponent<SpriteRenderer>());
            spriteGameObject.transform.parent = newSpriteGameObject.transform;
            newSpriteGameObject = spriteGameObject;
        }
    }

    public virtual void Render(Sprite s, Vector3 position, int order) {
        transform.position = position;
        spriteRenderers[0].sprite = s;
        spriteRenderers[0].sortingOrder = order * SORTING_ORDER_INTERVAL;
    }

    public virtual void Render(List<Sprite> sprites, Vector3 position, int order) {
        transform.position = position;

        int sortingOrder = order * SORTING_ORDER_INTERVAL;
        // The list must hold at least sprites.Count renderers; any extra renderers keep their
        // earlier sprite.
        for (int i = 0; i < sprites.Count; i++) {
            spriteRenderers[i].sprite = sprites[i];
            spriteRenderers[i].sortingOrder = sortingOrder + i;
        }
    }

    public virtual Vector3 Scale(float amount, Vector3 viewportPosition) {
        // Base views neither scale nor move here; the input field members below are likewise empty
        // unless overridden.
        return Vector3.zero;
    }

    public virtual void ActivateInputField(string text) { }
    public virtual string DeactivateInputField() { return string.Empty; }
    public virtual void SetInputFieldText(string text) { }
}
