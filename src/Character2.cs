/*
 * Describes a composed character as plain strings taken from sprite names: pose, character,
 * expression and cloth. The JSON attributes serialize only the marked fields. The two Sprite
 * fields are NonSerialized, so after loading they are null and must be set again. The setters
 * split the sprite names on '/' and keep the full names as paths. GetCopy duplicates only the
 * strings.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Character2 {
    [JsonProperty]
    public string name;
    [JsonProperty]
    public string character;
    [JsonProperty]
    public string cloth;
    [JsonProperty]
    public string expression;
    [JsonProperty]
    public string pose;
    [JsonProperty]
    public string characterSpritePath; //actually sprite names for compatibility, formerly paths
    [JsonProperty]
    public string clothSpritePath;
    
    [System.NonSerialized]
    public Sprite characterSprite;
    [System.NonSerialized]
    public Sprite clothSprite;

    public Character2()
    {
    }
    
    /// <summary>
    /// The character sprite name needs at least four '/' segments, with pose in the first,
    /// character in the third and expression in the fourth. "Standing/x/Bob/Happy" gives Standing,
    /// Bob and Happy. Cloth takes the last segment of the outfit name.
    /// </summary>
    public void SetSprites(Sprite characterSprite, Sprite outfitSprite)
    {
        this.characterSprite = characterSprite;
        this.clothSprite = outfitSprite;
        
        //Set name to use for save sprite using resources
        string[] parts = characterSprite.name.Split('/');
        pose = parts[0];
        character = parts[2];
        expression = parts[3];
        
        parts = outfitSprite.name.Split('/');
        
        cloth = parts[parts.Length-1];
        
        characterSpritePath = characterSprite.name;
        clothSpritePath = outfitSprite.name;
        // BinarySaver uses this combined name, with "/" replaced by "_", as the file name.
        name = characterSprite.name + "-" + outfitSprite.name;
    }
    
    
    public void SetCharacterAndUnloadUnusedAssets(Sprite characterSprite)
    {
        
        string[] parts = characterSprite.name.Split('/');
        pose = parts[0];
        character = parts[2];
        expression = parts[3];
        characterSpritePath = characterSprite.name;
        this.characterSprite = characterSprite;
        
        // This frees loaded assets that nothing references any more, such as a sprite that was
        // just replaced. The name field is not recomputed here.
        Resources.UnloadUnusedAssets();
        
    }
    
    public void SetClothAndUnloadUnusedAssets(Sprite clothSprite)
    {
        string[] parts = clothSprite.name.Split('/');
        cloth = parts[parts.Length-1];
        clothSpritePath = clothSprite.name;
        this.clothSprite = clothSprite;
        
        Resources.UnloadUnusedAssets();
        
    }
    
    public Character2 GetCopy()
    {
      // The sprite references are not copied, so the copy's sprites are null until they are set.
      return new Character2
      {
        name = this.name,
        character = this.character,
        cloth = this.cloth,
        pose = this.pose,
        expression = this.expression,
        characterSpritePath = this.characterSpritePath,
        clothSpritePath = this.clothSpritePath
      };
    }
}
