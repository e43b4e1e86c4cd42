using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorial scene. Each line of input is the name of a button to click, or "type TEXT" for
/// the input field that has focus. After each line it runs frames and prints the screen; when the
/// editor scene is requested it prints the panel handed on, and ends.
/// </summary>
public static class Program
{
    const int FramesPerInput = 60;

    public static void Main()
    {
        TutorialScene scene = TutorialScene.Build();
        Run();
        Print(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            if (line.StartsWith("type "))
            {
                if (!Engine.Type(line.Substring(5)))
                    Console.WriteLine("Nothing has focus to type into.");
            }
            else
            {
                // Where a lock covers a thumbnail of the same name, the click hits the lock.
                Button button = scene.Clickable().LastOrDefault(b => b.name == line);
                if (button == null)
                    Console.WriteLine("No button named \"" + line + "\" on the screen.");
                else
                    Engine.Click(button);
            }
            Run();
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                PrintPanel(ConfigAndCache.loadedPanel);
                return;
            }
            Print(scene);
        }
    }

    static void Run()
    {
        for (int i = 0; i < FramesPerInput; i++)
            Engine.RunFrame();
    }

    static void Print(TutorialScene scene)
    {
        TutorialManager m = scene.manager;
        Console.WriteLine("== " + m.headerText.text);
        string[] prompts = new[] { m.startPrompt, m.finalPrompt, m.loadingScreen }.Where(p => p.activeInHierarchy).Select(p => p.name).ToArray();
        if (prompts.Length > 0)
            Console.WriteLine("open: " + string.Join(", ", prompts));
        var buttons = scene.Clickable();
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Where(b => !scene.IsLock(b)).Select(b =>
            b.name + (buttons.Any(l => scene.IsLock(l) && l.name == b.name) ? " (locked)" : "")
            + (b.transform.childCount > 0 && b.transform.GetChild(0).GetComponent<Image>().color.a < 1 ? " (placed)" : ""))));
    }

    static void PrintPanel(Panel panel)
    {
        Console.WriteLine("== Editor scene loaded with the panel:");
        if (panel.background != null)
            Console.WriteLine("background: " + panel.background.name + " " + panel.width + "x" + panel.height);
        foreach (Asset asset in panel.GetAssets())
        {
            Console.Write(asset.GetType().Name + " " + asset.name + " at (" + asset.x + ", " + asset.y + ") order " + asset.sortingOrder);
            if (asset is WizardCharacter character)
                Console.Write(", layers " + string.Join(" < ", character.sprites.Select(s => s.name)));
            if (asset is Speechbubble bubble)
                Console.Write(", text \"" + bubble.text + "\"");
            Console.WriteLine();
        }
        Console.WriteLine("camera: at " + panel.camera.GetPosition() + ", size " + panel.camera.GetZoom() + ", scale " + panel.camera.GetScale());
    }
}
