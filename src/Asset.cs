using System;
using UnityEngine;

/// <summary>
/// Base of everything placed on a panel. The plain fields are saved; the sprite, the renderer and the
/// live position are not, and are rebuilt after loading (the position from x and y).
/// </summary>
[Serializable]
public abstract class Asset
{
    public string name;
    public float x, y;
    public float scale;
    public int width, height;
    public int sortingOrder;
    public bool flipped;
    public bool keepInPlace;

    [NonSerialized]
    public Vector3 position;
    [NonSerialized]
    public Sprite sprite;
    [NonSerialized]
    public IRenderer renderer;

    public Asset() { }

    public Asset(int width, int height, Vector3 position)
    {
        this.width = width;
        this.height = height;
        this.position = position;
        x = position.x;
        y = position.y;
        scale = 1;
    }

    public Asset(Sprite sprite, string name, Vector3 position, IRenderer renderer) : this(sprite, name, position, false, renderer) { }

    /// <summary>
    /// Places the asset through its renderer: at a world position, or at a viewport position that the
    /// renderer turns into a world one.
    /// </summary>
    public Asset(Sprite sprite, string name, Vector3 position, bool inViewportSpace, IRenderer renderer) : this(sprite.texture.width, sprite.texture.height, position)
    {
        this.sprite = sprite;
        this.name = name;
        this.renderer = renderer;
        if (inViewportSpace)
            this.position = renderer.UpdatePosition(position);
        else
            renderer.Move(position);
        x = this.position.x;
        y = this.position.y;
    }

    public virtual void Appear()
    {
        renderer.Render(sprite, position, sortingOrder);
    }

    /// <summary>True for a point inside the asset's scaled box.</summary>
    public virtual bool Contains(Vector3 position)
    {
        return Math.Abs(position.x - x) <= width * scale / 2 && Math.Abs(position.y - y) <= height * scale / 2;
    }

    public virtual void Scale(float amount)
    {
        scale = amount;
        renderer.Scale(amount, Camera.main.WorldToViewportPoint(position));
    }

    public void SetSprite(Sprite sprite, string name)
    {
        this.sprite = sprite;
        this.name = name;
        width = sprite.texture.width;
        height = sprite.texture.height;
        Appear();
    }

    /// <summary>Only kinds with text or sizes override these.</summary>
    public virtual void RenderText() { }

    public virtual void ActivateInput() { }

    public virtual void ToggleSize() { }
}
