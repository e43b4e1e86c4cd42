/*
 * Wraps a sprite placed on a panel as an Asset: the sprite constructor copies its texture size,
 * name, position and sorting order at scale 1, and the last constructor hands everything to the
 * base.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class PObject : Asset
{
    public PObject()
    {

    }

    public PObject(Sprite sprite, Vector3 position, int sortingOrder)
    {
        scale = 1;
        this.sprite = sprite;
        this.position = position;
        x = position.x;
        y = position.y;
        width = sprite.texture.width;
        height = sprite.texture.height;
        name = sprite.name;
        this.sortingOrder = sortingOrder;
    }

    public PObject(Sprite sprite, string name, Vector3 position, IRenderer renderer) : base(sprite, name, position, renderer)
    {
        
    }
}
