/*
 * Round-trips panels and characters through the binary saver and loader on disk. It covers file
 * naming, overwriting, listing order, recovery from missing or corrupt files, and each character
 * format.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveLoadTests : EngineTest
{
    private static string Describe(Panel panel)
    {
        // Flattens a panel into one string: the background, each asset's type, name, position,
        // scale, order, flip and bubble text, and the camera's position and zoom. One equality
        // then checks them all.
        return panel.background.name + "; " + string.Join("; ", panel.assets.Select(a =>
            $"{a.GetType().Name} {a.name} {a.x},{a.y} x{a.scale} #{a.sortingOrder} {a.flipped} {(a as Speechbubble)?.text}"))
            + $"; camera {panel.camera.GetPosition()} {panel.camera.GetZoom()}";
    }

    [Fact]
    public void TheTutorialsPanelSavesAndLoadsBack()
    {
        Panel panel = FinishTutorial();
        panel.assets[0].flipped = true;
        BinarySaver saver = new BinarySaver();

        Assert.Equal("Panel", saver.Save(panel, false));
        // The pause separates the two saves in time, and LoadAllPanels below is expected to list
        // the later file, Panel_000, first.
        Thread.Sleep(20);
        // With false, the taken name gets a numbered suffix. With true, the last file is written
        // over, so the folder still holds two.
        Assert.Equal("Panel_000", saver.Save(panel, false));
        Assert.Equal("Panel_000", saver.Save(panel, true));
        // Ordinal sorting keeps the expected order independent of culture.
        Assert.Equal(new[] { "Panel.panel", "Panel_000.panel" }, Directory.GetFiles(ConfigAndCache.panelSaveDir).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal));
        Assert.True(saver.PanelExists("Panel_000"));

        BinaryLoader loader = new BinaryLoader();
        Panel loaded = loader.LoadPanel("Panel");
        Assert.Equal(Describe(panel), Describe(loaded));
        Assert.Equal("Panel", loaded.fileName);
        Assert.Equal(new[] { "Panel_000", "Panel" }, loader.LoadAllPanels().Select(p => p.fileName));
    }

    [Fact]
    public void MissingOrBrokenPanelsLoadEmptyAndNamesAreSanitised()
    {
        BinaryLoader loader = new BinaryLoader();
        File.WriteAllBytes(Path.Combine(ConfigAndCache.panelSaveDir, "broken.panel"), new byte[] { 1, 2, 3, 4, 5 });

        // A missing file and five garbage bytes both load as an empty panel instead of failing,
        // and neither is listed as a saved panel.
        Assert.Empty(loader.LoadPanel("missing").assets);
        Assert.Empty(loader.LoadPanel("broken").assets);
        Assert.Empty(loader.LoadAllPanels());
        Assert.Empty(loader.LoadAppPanels());

        new GameObject("Helpers").AddComponent<Helpers>();
        Panel panel = new Panel { name = "../My: panel?" };
        panel.SetBackground(new Background(NewSprite("room", 2400, 1600)));
        // The dots, slash, colon and question mark each become an underscore while the space
        // stays, so ../My: panel? gives ___My_ panel_.
        Assert.Equal("___My_ panel_", new BinarySaver().Save(panel, false));
        Assert.Equal("room", loader.LoadPanel("___My_ panel_").background.name);
    }

    [Fact]
    public void CharactersOfEachKindSaveAndLoad()
    {
        BinarySaver saver = new BinarySaver();
        BinaryLoader loader = new BinaryLoader();
        // The saved name takes the arguments in the order first, fifth, third, fourth, second:
        // girl_light_sad_overall_waving.
        WizardCharacter girl = new WizardCharacter("girl", "waving", "sad", "overall", "light", "dress") { x = 10, y = 20 };
        saver.Save(girl);
        saver.Save(new WizardCharacter("boy", "sitting", "happy", "suit", "dark", "suit"));
        Character2 old = new Character2 { name = "front/a/hero/smile-coat", character = "hero", cloth = "coat" };
        saver.Save(old);
        saver.Save(new List<Character> { new Character { name = "hero" } });

        WizardCharacter loaded = loader.LoadCharacter("girl_light_sad_overall_waving");
        Assert.Equal(("dress", 10f, 20f), (loaded.defaultOutfit, loaded.x, loaded.y));
        Assert.Equal(new[] { "boy_dark_happy_suit_sitting", "girl_light_sad_overall_waving" }, loader.LoadAllCharacters().Select(c => c.name).OrderBy(n => n));
        Assert.Equal("coat", loader.LoadOldCharacter(old.name).cloth);
        // An unknown character name gives null, where an unknown panel gives an empty panel.
        Assert.Null(loader.LoadCharacter("nobody"));
        // The recent list is a plain BinaryFormatter stream, readable without the loader.
        using (Stream recent = File.OpenRead(Path.Combine(ConfigAndCache.characterSaveDir, "recent.characters")))
            Assert.Equal("hero", ((List<Character>)new BinaryFormatter().Deserialize(recent)).Single().name);
    }
}
