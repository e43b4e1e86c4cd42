/*
 * Plays the tutorial scene by clicking thumbnails and buttons by name and typing bubble text. It
 * checks the panel handed to the editor scene, the step headers and back navigation, and the
 * first-run and returning-user prompts. It also checks sharing from the final prompt and how
 * locked content opens after purchase. Setting TutorialShown to 1 in PlayerPrefs makes a start
 * skip the start prompt.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : EngineTest
{
    [Fact]
    public void FirstRunHandsTheBuiltPanelToTheEditor()
    {
        Panel panel = FinishTutorial();

        // Build index 1 is the scene the finished tutorial loads, and the panel reaches it through
        // ConfigAndCache.loadedPanel.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("city", panel.background.name);
        // Objects come first, then the character, then the bubble, with sorting orders 0 to 3 in
        // that order.
        Assert.Equal(new[] { "PObject lamp", "PObject plant", "WizardCharacter girl_light_sad_overall_waving", "Speechbubble round_1-medium" },
            panel.assets.Select(a => a.GetType().Name + " " + a.name));
        Assert.Equal(new[] { 0, 1, 2, 3 }, panel.assets.Select(a => a.sortingOrder));
        // With an overall, the outfit layer is drawn above the character layer.
        Assert.Equal(new[] { "waving_light", "girl_light_sad_dress", "overall_waving" }, ((WizardCharacter)panel.assets[2]).sprites.Select(s => s.name));
        Assert.Equal("Hello", ((Speechbubble)panel.assets[3]).text);
        // The city background sits at (0, -120): the camera and the assets shift by its offset.
        Assert.Equal(new Vector3(0, 120, -10), panel.camera.GetPosition());
        Assert.Equal(-80, panel.assets[2].y);
    }

    [Fact]
    public void NextWithoutACharacterSkipsToBackgroundsAndBackReturns()
    {
        StartTutorial();
        Click("start");
        // The back button is hidden on the first step.
        Assert.Equal("Characters", scene.manager.headerText.text);
        Assert.False(scene.manager.back.gameObject.activeSelf);

        // Next with no character picked goes straight to backgrounds, and back from there returns
        // to characters.
        Click("next");
        Assert.Equal("Backgrounds", scene.manager.headerText.text);
        Click("back");
        Assert.Equal("Characters", scene.manager.headerText.text);
        Assert.False(scene.manager.back.gameObject.activeSelf);
    }

    [Fact]
    public void ATemplateWithoutCharactersAndWithThreeBackgroundsStartsAtBackgroundsAndFinishes()
    {
        PlayerPrefs.SetInt("TutorialShown", 1);
        StartTutorial(m =>
        {
            // The template asks for no characters and the fourth background entry is removed, so
            // the tutorial opens on backgrounds.
            m.templates[0].characters = 0;
            m.tutorial.backgrounds.RemoveAt(3);
        });
        Assert.Equal("Backgrounds", scene.manager.headerText.text);
        // No step comes before the first one.
        Click("back");
        Assert.Equal("Backgrounds", scene.manager.headerText.text);

        foreach (string name in new[] { "city", "lamp", "plant", "round_1" })
            Click(name);
        // Typing the bubble text ends this run too, with the city's offset applied to the camera.
        Type("Nobody here");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("city", ConfigAndCache.loadedPanel.background.name);
        Assert.Equal(new Vector3(0, 120, -10), ConfigAndCache.loadedPanel.camera.GetPosition());
    }

    [Fact]
    public void AReturningUserStartsWithoutThePromptAndEndsInTheEditor()
    {
        PlayerPrefs.SetInt("TutorialShown", 1);
        StartTutorial();
        // A returning user sees no start prompt and begins on characters.
        Assert.False(scene.manager.startPrompt.activeSelf);
        Assert.Equal("Characters", scene.manager.headerText.text);

        foreach (string name in new[] { "next", "beach", "chair", "lamp", "round_1" })
            Click(name);
        Type("Hi");

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new[] { "chair", "lamp", "round_1-medium" }, ConfigAndCache.loadedPanel.assets.Select(a => a.name));
    }

    [Fact]
    public void ASecondBubblePickStillEndsWithTheTypedText()
    {
        PlayerPrefs.SetInt("TutorialShown", 1);
        StartTutorial();
        // Picking cloud_1 after round_1 replaces the bubble instead of adding one, and the typed
        // text goes to the one that remains.
        foreach (string name in new[] { "next", "beach", "chair", "lamp", "round_1", "cloud_1" })
            Click(name);
        Type("Two picks");

        Speechbubble bubble = ConfigAndCache.loadedPanel.assets.OfType<Speechbubble>().Single();
        Assert.Equal("cloud_1-medium", bubble.name);
        Assert.Equal("Two picks", bubble.text);
    }

    [Fact]
    public void FinalPromptSharesTheScreenThenPurchaseOpensTheEditor()
    {
        StartTutorial();
        foreach (string name in new[] { "start", "next", "beach", "chair", "lamp", "round_1" })
            Click(name);
        Type("Share me");
        // On a first run, typing opens the final prompt before the editor.
        Assert.True(scene.manager.finalPrompt.activeSelf);

        // Share writes a screen-sized PNG into Pictures. Purchase then opens the editor even
        // though the payment is declined.
        Click("share");
        string shot = Directory.GetFiles(Path.Combine(folder, "Pictures"), "*.png").Single();
        Assert.Equal((Screen.width, Screen.height), PngSize(shot));

        Click("purchase");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Purchase failed: PaymentDeclined", log);
    }

    [Fact]
    public void LockedContentOpensOnlyOnceTheStoreCompletesThePurchase()
    {
        StartTutorial();
        Click("start");
        // Exactly one lock covers the boy thumbnail while content is locked.
        Assert.Single(scene.Clickable(), b => scene.IsLock(b) && b.name == "boy_dark_happy_suit");

        // Clicking the lock starts a purchase. Once declined, it leaves the lock on and the step
        // unchanged.
        Click("boy_dark_happy_suit");
        Assert.Contains("Purchase failed: PaymentDeclined", log);
        Assert.True(ConfigAndCache.locked);
        Assert.Equal("Characters", scene.manager.headerText.text);

        ((Purchaser)Helpers.Instance.purchaser).ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(Purchaser.PREMIUM, ProductType.NonConsumable))));
        Assert.False(ConfigAndCache.locked);
        Assert.DoesNotContain(scene.Clickable(), scene.IsLock);
        Click("boy_dark_happy_suit");
        Assert.Equal("Outfits", scene.manager.headerText.text);

        // A new start reads the recorded purchase: nothing is locked.
        SceneManager.LoadSceneAsync(0);
        StartTutorial();
        Click("start");
        Assert.False(ConfigAndCache.locked);
        Assert.Contains(scene.Clickable(), b => b.name == "boy_dark_happy_suit");
        Assert.DoesNotContain(scene.Clickable(), scene.IsLock);
    }
}
