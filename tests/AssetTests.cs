/*
 * Tests the panel assets on their own, outside the tutorial. It covers hit-testing of characters
 * and objects, and how a character's name follows from its sprite layers. It also covers the
 * speech bubble's size cycle and re-rendering, the older character type's path parsing and copy,
 * and the text box's highlight, edit and font steps. Sprites come from NewSprite, and tests whose
 * views need a camera call MainCamera first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssetTests : EngineTest
{
    [Fact]
    public void ACharacterIsHitOnOpaquePixelsHonouringFlipAndScale()
    {
        // A 10 by 10 layer centred on the character's position covers x from -5 to 5. Only the
        // left five pixel columns are painted white, and the asserts treat the rest as not hit.
        Sprite layer = NewSprite("waving_light", 10, 10);
        for (int y = 0; y < 10; y++)
            for (int x = 0; x < 5; x++)
                layer.texture.SetPixel(x, y, Color.white);
        WizardCharacter character = new WizardCharacter(new List<Sprite> { layer }, "girl", "waving", "sad", "dress", "light", "dress", Vector3.zero, 0);

        // Unflipped at scale 1, x = -3 falls in column 2, which is painted, and x = 3 falls in
        // column 8, which is not.
        Assert.True(character.Contains(new Vector3(-3, 0)));
        Assert.False(character.Contains(new Vector3(3, 0)));
        // Flipping mirrors the lookup, so x = 3 now reads column 2 and x = -3 reads column 8.
        character.flipped = true;
        Assert.True(character.Contains(new Vector3(3, 0)));
        Assert.False(character.Contains(new Vector3(-3, 0)));
        character.flipped = false;
        // At scale 2 the box spans -10 to 10 and the painted half spans -10 to 0. So -8 hits, 4
        // lands in the unpainted half, and -12 is outside the box.
        character.scale = 2;
        Assert.True(character.Contains(new Vector3(-8, 0)));
        Assert.False(character.Contains(new Vector3(4, 0)));
        Assert.False(character.Contains(new Vector3(-12, 0)));

        // Other assets are hit anywhere in their scaled box.
        PObject lamp = new PObject(NewSprite("lamp", 10, 10), new Vector3(100, 0), 0);
        // The lamp's 10 by 10 box around x = 100 spans 95 to 105, so (104, -4) is inside and x =
        // 106 is not, with no pixel test.
        Assert.True(lamp.Contains(new Vector3(104, -4)));
        Assert.False(lamp.Contains(new Vector3(106, 0)));
    }

    [Fact]
    public void SetSpritesNamesTheCharacterWithAnOverallOnEitherSide()
    {
        // The view gets three sprite renderers, one per layer passed to SetSprites below.
        WizardCharacterView view = new GameObject("Character").AddComponent<WizardCharacterView>();
        view.SetSpriteCount(3);
        WizardCharacter character = new WizardCharacter { renderer = view };

        // The outfit layer comes second and the character layer third. The name is the character
        // layer's name followed by the pose, waving.
        character.SetSprites(new List<Sprite> { NewSprite("waving_light", 6, 6), NewSprite("dress_waving", 6, 6), NewSprite("girl_light_happy_dress", 6, 6) });
        Assert.Equal("girl_light_happy_dress_waving", character.name);
        // Now the character layer is second and the overall third. The overall replaces the dress
        // part of the name, and the third renderer shows the overall layer.
        character.SetSprites(new List<Sprite> { NewSprite("waving_light", 6, 6), NewSprite("girl_light_sad_dress", 6, 6), NewSprite("overall_waving", 6, 6) });
        Assert.Equal("girl_light_sad_overall_waving", character.name);
        Assert.Equal("overall_waving", view.spriteRenderers[2].sprite.name);

        // A loaded copy renders at its saved place, flipped as saved.
        WizardCharacter copy = new WizardCharacter(character) { x = 30, flipped = true };
        // The copy takes its name from the original and its x and flip from the initializer.
        // Rendering it moves the shared view to x = 30 and flips the layers, checked on the second
        // one.
        copy.ReInitializeAndRender(character.sprites, view);
        Assert.Equal(character.name, copy.name);
        Assert.Equal(new Vector3(30, 0, 0), view.transform.position);
        Assert.True(view.spriteRenderers[1].flipX);
    }

    [Fact]
    public void ABubbleTogglesBigSmallMediumKeepingItsText()
    {
        MainCamera();
        BubbleView view = new GameObject("Bubble").AddComponent<BubbleView>();
        Speechbubble bubble = NewBubble(view);
        bubble.text = "Hi";
        bubble.RenderText();

        // From medium, ToggleSize steps to big (600 wide), then small (300), then back to medium
        // (450). The name's suffix follows each step.
        bubble.ToggleSize();
        Assert.Equal(("round_1-big", 600), (bubble.name, bubble.width));
        bubble.ToggleSize();
        Assert.Equal(("round_1-small", 300), (bubble.name, bubble.width));
        bubble.ToggleSize();
        Assert.Equal(("round_1-medium", 450), (bubble.name, bubble.width));

        // After the cycle the view holds a single container, the medium prefab's clone, so earlier
        // containers do not stay beside it. The text set before the toggles has been carried into
        // its input field.
        Transform container = view.transform.GetChild(0);
        Assert.Equal(1, view.transform.childCount);
        Assert.Equal("bubble-round-medium(Clone)", container.name);
        Assert.Equal("Hi", container.GetChild(0).GetComponent<InputField>().text);
        // Rendered again at the same size, the bubble keeps its text field.
        bubble.Appear();
        Assert.Same(container, view.transform.GetChild(0));
        view.ChangeOrder(2);
        Assert.Equal(7, container.GetComponent<Canvas>().sortingOrder);
    }

    [Fact]
    public void AnOldCharacterTakesItsPartsFromSpriteNames()
    {
        Character2 character = new Character2();
        // The first path is split on slashes into pose, a skipped segment, character and
        // expression. The cloth is the last segment of the second path, and the name joins both
        // full paths with a dash.
        character.SetSprites(NewSprite("front/body/hero/smile", 1, 1), NewSprite("outfits/coat", 1, 1));
        Assert.Equal(("front", "hero", "smile", "coat"), (character.pose, character.character, character.expression, character.cloth));
        Assert.Equal("front/body/hero/smile-outfits/coat", character.name);

        Sprite grin = NewSprite("side/body/hero/grin", 1, 1);
        // Swapping the character sprite re-derives pose and expression and keeps that sprite
        // object itself. The cloth swap updates the cloth and its path.
        character.SetCharacterAndUnloadUnusedAssets(grin);
        character.SetClothAndUnloadUnusedAssets(NewSprite("outfits/dress", 1, 1));
        Assert.Equal(("side", "hero", "grin", "dress"), (character.pose, character.character, character.expression, character.cloth));
        Assert.Equal(("side/body/hero/grin", "outfits/dress"), (character.characterSpritePath, character.clothSpritePath));
        Assert.Same(grin, character.characterSprite);

        // GetCopy carries the names and paths but leaves the character sprite null.
        Character2 copy = character.GetCopy();
        Assert.Equal((character.name, character.pose, character.cloth, character.clothSpritePath), (copy.name, copy.pose, copy.cloth, copy.clothSpritePath));
        Assert.Null(copy.characterSprite);
    }

    [Fact]
    public void ATextBoxHighlightsThenEditsKeepsTheTextAndBoundsItsFont()
    {
        MainCamera();
        new GameObject("Textbox Camera") { tag = "TextboxCamera" }.AddComponent<Camera>().orthographicSize = 1200;
        GameObject container = new GameObject("Text box");
        GameObject frame = new GameObject("Frame");
        frame.transform.SetParent(container.transform, false);
        GameObject input = new GameObject("Input");
        input.transform.SetParent(frame.transform, false);
        ((RectTransform)input.transform).sizeDelta = new Vector2(800, 200);
        input.AddComponent<Image>();
        InputField field = input.AddComponent<InputField>();
        field.placeholder = field.textComponent = new GameObject("Text").AddComponent<Text>();
        GameObject toolbar = new GameObject("Toolbar");
        toolbar.SetActive(false);
        TextboxView view = new GameObject("View").AddComponent<TextboxView>();
        // The box's fontSize is an index into this list, so 0 means 30 and 2 means 50.
        view.Initialize(field, container, toolbar, new[] { 30, 40, 50 });
        TextBox box = new TextBox(view);

        // The first Activate shows the toolbar and tints the input image away from white without
        // focusing the field. Focus comes only with the second Activate.
        box.Activate();
        Frames(5);
        Assert.True(toolbar.activeSelf);
        Assert.True(input.GetComponent<Image>().color.b < 1);
        Assert.False(field.isFocused);
        box.Activate();
        Assert.True(field.isFocused);
        // While the field is empty, Contains answers true even far outside it. Once text is typed,
        // a far point misses and a point near the field hits.
        Assert.True(view.Contains(new Vector3(5000, 5000)));
        Type("Caption");
        Assert.False(view.Contains(new Vector3(5000, 5000)));
        Assert.True(view.Contains(new Vector3(300, 0)));
        // Deactivate copies the typed text into the box and hides the toolbar again.
        box.Deactivate();
        Assert.Equal("Caption", box.text);
        Assert.False(toolbar.activeSelf);

        // Three increases from index 0 stop at index 2, the last size, instead of running past the
        // list.
        box.IncreaseFont();
        box.IncreaseFont();
        box.IncreaseFont();
        Assert.Equal((2, 50), (box.fontSize, field.textComponent.fontSize));
        // ToggleFont followed by one decrease leaves the index at 0 and the text at 30.
        box.ToggleFont();
        box.DecreaseFont();
        Assert.Equal((0, 30), (box.fontSize, field.textComponent.fontSize));
    }
}
