/*
 * A layered character asset whose sprites are drawn together, described by face, skin color,
 * emotion, outfit, default outfit and pose strings. Those strings are the saved state and are
 * joined with underscores into name and into the face, outfit and pose strings; SetSprites goes
 * the other way, parsing new textures' names back into the strings. Contains hit-tests a point
 * against every layer's pixel alpha, and Appear and ReInitializeAndRender pass the whole sprite
 * list to the renderer.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class WizardCharacter : Asset
{
    [NonSerialized]
    public List<Sprite> sprites;
    [JsonProperty]
    public string face;
    [JsonProperty]
    public string pose;
    [JsonProperty]
    public string emotion;
    [JsonProperty]
    public string outfit;
    [JsonProperty]
    public string skin_color;
    [JsonProperty]
    public string defaultOutfit;

    public WizardCharacter(){}

    public WizardCharacter(WizardCharacter wizardCharacter) 
    {
        face = wizardCharacter.face;
        pose = wizardCharacter.pose;
        emotion = wizardCharacter.emotion;
        outfit = wizardCharacter.outfit;
        skin_color = wizardCharacter.skin_color;
        defaultOutfit = wizardCharacter.defaultOutfit;
        name = wizardCharacter.name;
        position = wizardCharacter.position;
        x = position.x;
        y = position.y;
        scale = wizardCharacter.scale;
        sortingOrder = wizardCharacter.sortingOrder;
        width = wizardCharacter.width;
        height = wizardCharacter.height;
        flipped = wizardCharacter.flipped;
        keepInPlace = wizardCharacter.keepInPlace;
        // Assigns the same list object, so changes to the list show in both characters.
        sprites = wizardCharacter.sprites;
    }

    public WizardCharacter(string face, string pose, string emotion, string outfit, string skin_color, string defaultOutfit)
    {
        this.face = face;
        this.pose = pose;
        this.emotion = emotion;
        this.outfit = outfit;
        this.skin_color = skin_color;
        this.defaultOutfit = defaultOutfit;
        // Name order is face_skin_emotion_outfit_pose, unlike the face string, which ends in the
        // default outfit.
        name = ConstructNameString();        
        position = Vector3.zero;
        x = 0;
        y = 0;
        scale = 1;
        sortingOrder = -1;
        width = 0;
        height = 0;
        flipped = false;
        keepInPlace = false;
        
    }
    public WizardCharacter(List<Sprite> sprites, string face, string pose, string emotion, string outfit, string skin_color, string defaultOutfit) : this(face, pose, emotion, outfit, skin_color, defaultOutfit)
    {
        this.sprites = sprites;
        // Contains samples every layer at coordinates sized from this first texture.
        width = sprites[0].texture.width;
        height = sprites[0].texture.height;
    }

    public WizardCharacter(List<Sprite> sprites, string face, string pose, string emotion, string outfit, string skin_color, string defaultOutfit, Vector3 position, int sortingOrder) : this(sprites, face, pose, emotion, outfit, skin_color, defaultOutfit)
    {
        this.position = position;
        x = position.x;
        y = position.y;
        this.sortingOrder = sortingOrder;     
    }
    
    public override bool Contains(Vector3 position)
    {

        // Example: x 0, y 0, width 200, height 400, scale 1 and point (50, 100) give pixelX 100 -
        // 50 = 50 and pixelY 200 - 100 = 100, then 400 - 100 = 300; when unflipped, pixelX becomes
        // 200 - 50 = 150, so pixel (150, 300) is sampled.
        int textureWidth = (int)Math.Round(width * scale);
        int textureHeight = (int)Math.Round(height * scale);

        int pixelX = (int)x + textureWidth / 2 - (int)(position.x);
        int pixelY = (int)y + textureHeight / 2 - (int)position.y;
        // Counts the row up from the texture's bottom edge, matching the bottom-left origin of
        // GetPixel.
        pixelY = textureHeight - pixelY;

        if (!flipped) 
        {
            pixelX = textureWidth - pixelX;
        }

        // Points outside the scaled rectangle miss without any sampling.
        if (pixelX >= textureWidth || pixelY >= textureHeight || pixelY < 0 || pixelX < 0)
        {
            return false;
        }

        bool isNotInvisible = false;

        foreach (Sprite s in sprites)
        {
            // Dividing by scale returns to unscaled texture pixels; the point hits if any layer
            // has alpha above 0.05 there, so transparent parts of the rectangle do not count.
            if (s.texture.GetPixel((int)Math.Round(pixelX / scale), (int)Math.Round(pixelY / scale)).a > 0.05)
            {
                isNotInvisible = true;
                break;
            }
        }
        
        return isNotInvisible;
    }

    public override void Appear()
    {
        renderer.Render(sprites, position, sortingOrder);
    }

    public void ReInitializeAndRender(List<Sprite> sprites, IRenderer renderer)
    {
        // Rebuilds position from the saved x and y with z 0, and sets the flip before drawing.
        position = new Vector3(x, y, 0);
        this.sprites = sprites;
        this.renderer = renderer;
        this.renderer.Flip(flipped);
        renderer.Render(this.sprites, position, sortingOrder);
    }

    public void SetSprites(List<Sprite> sprites) 
    {
        // Needs at least three sprites: sprites[0] is the pose layer, and sprites[1] and
        // sprites[2] are face and outfit in either order, told apart by "overall" in the third
        // texture name.
        string[] poseParts = sprites[0].texture.name.Split('_');
        string[] outfitParts;
        string[] faceParts;

        if (sprites[2].texture.name.Contains("overall"))
        {
            outfitParts = sprites[2].texture.name.Split('_');
            faceParts = sprites[1].texture.name.Split('_');
        }
        else 
        {
            outfitParts = sprites[1].texture.name.Split('_');
            faceParts = sprites[2].texture.name.Split('_');
        }
   
        this.sprites = sprites;
        Debug.Log(sprites[2].texture.name);
        // Face texture names split into face, skin color, emotion and default outfit, e.g.
        // "a_b_c_d"; only the first part of the outfit and pose names is used.
        face = faceParts[0];
        skin_color = faceParts[1];
        emotion = faceParts[2];
        defaultOutfit = faceParts[3];                   
        outfit = outfitParts[0];
        pose = poseParts[0];
        name = ConstructNameString();        
        // Draws at the current position, which this method leaves unchanged.
        renderer.Render(this.sprites, position, sortingOrder);
    }
    
    public string ConstructFaceString()
    {
        return face + "_" + skin_color + "_" + emotion + "_" + defaultOutfit;
    }

    public string ConstructOutfitString()
    {
        return outfit + "_" + pose;
    }

    public string ConstructPoseString()
    {
        return pose + "_" + skin_color;
    }

    private string ConstructNameString()
    {
        return face + "_" + skin_color + "_" + emotion + "_" + outfit + "_" + pose;
    }

}
