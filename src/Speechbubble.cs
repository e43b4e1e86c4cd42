/*
 * A text bubble asset whose sprite comes in three sizes, named as a style prefix and a size word
 * joined by a dash. The constructors that take a sprite read the size word to set the size index;
 * ToggleSize cycles that index and reloads the matching sprite from the bubbles asset bundle. The
 * text is shown and edited through the renderer's input field.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;

[System.Serializable]
public class Speechbubble : Asset
{
    private static readonly string[] sizes = new string[] {"small", "medium", "big"};

    [JsonProperty]
    public string text;
    /// <summary>
    /// Index into sizes; JSON without this field yields 1.
    /// </summary>
    [DefaultValue(1), JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
    private int size;

    public Speechbubble() { }

    public Speechbubble(Sprite sprite, string text, Vector3 position, int sortingOrder)
    {
        scale = 1;
        name = sprite.name;
        this.sprite = sprite;
        this.text = text;
        this.position = position;
        width = sprite.texture.width;
        height = sprite.texture.height;
        x = position.x;
        y = position.y;
        // The part after the first dash picks the index, e.g. "round-big" gives 2; a sprite name
        // without a dash throws here.
        SetSizeBasedOnSizeString(sprite.name.Split('-')[1]);
        keepInPlace = true;
        this.sortingOrder = sortingOrder;
    }

    public Speechbubble(int width, int height, Vector3 position) : base(width, height, position)
    {
        text = string.Empty;
    }

    public Speechbubble(Sprite sprite, string name, Vector3 position, IRenderer renderer) : base(sprite, name, position, renderer)
    {
        text = string.Empty;
        SetSizeBasedOnSizeString(sprite.name.Split('-')[1]);
    }


    public Speechbubble(Sprite sprite, string name, Vector3 position, bool inViewportSpace, IRenderer renderer) : base(sprite, name, position, inViewportSpace, renderer)
    {
        text = string.Empty;
        SetSizeBasedOnSizeString(sprite.name.Split('-')[1]);
    }

    public override void RenderText()
    {
        renderer.SetInputFieldText(text);
    }

    public override void ActivateInput()
    {
        renderer.ActivateInputField(text);
    }

    public override void ToggleSize()
    {
       // Cycles 0, 1, 2, then back to 0.
       size++;
       if (size > 2)
        {
            size = 0;
        }
        // Keeps the prefix of the current name, e.g. "round-small" at index 0 moves to 1 and loads
        // "assets/sprites/bubbles/round-medium.png".
        Sprite sprite = ConfigAndCache.assetBundles["bubbles"].LoadAsset<Sprite>("assets/sprites/bubbles/" + name.Split('-')[0] + '-' + sizes[size] + ".png");
        SetSprite(sprite, sprite.name);
    }

    private void SetSizeBasedOnSizeString(string size)
    {
        for (int i = 0; i < sizes.Length; i++) 
        {
            // A size word not in sizes leaves the index unchanged.
            if (sizes[i] == size) 
            {
                this.size = i;
                break;
            }
        }
    }
}
