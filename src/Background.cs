using System;
using UnityEngine;

/// <summary>
/// A panel's background, rendered by BackgroundView; its size is the panel's.
/// </summary>
[Serializable]
public class Background : Asset
{
    public Background(Sprite sprite) : base(sprite.texture.width, sprite.texture.height, Vector3.zero)
    {
        this.sprite = sprite;
        name = sprite.name;
    }
}
