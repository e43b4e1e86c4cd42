/*
 * Rebuilds panels and characters from BinaryFormatter files in the save directories, using the
 * same file names that BinarySaver writes. Loading a single panel never returns null: any failure
 * gives a fresh Panel. The bulk loaders skip unreadable files and list files newest first by
 * creation time. The character loaders go through LoadFile, so a missing file, a broken file or an
 * object of the wrong type all come back as null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class BinaryLoader : ILoader
{
    public BinaryLoader()
    {
    }

    public Panel LoadPanel(string name)
    {
        // Every load path sets this variable before any BinaryFormatter is created.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO LOAD PANEL ***************");
        try
        {
            // The name carries no extension, so "Hero" resolves to panelSaveDir/Hero.panel.
            string filePath = ConfigAndCache.panelSaveDir + "/" + name + ".panel";

            using Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read);
            BinaryFormatter deserializer = new BinaryFormatter();
            Panel result = (Panel)deserializer.Deserialize(stream);
            stream.Close();

            // fileName is taken from the name that was requested rather than from the stream, so a
            // later overwriting save goes back to this same file.
            result.fileName = name;
            Debug.Log("*************** END TRYING TO LOAD PANEL (SUCC) ***************");
            return result;
        }
        catch (Exception ex) // file missing or corrupted
        {
            Debug.Log("*************** END TRYING TO LOAD PANEL (FAIL) ***************");
            Debug.Log("Panel load failed: " + ex);
            // The caller gets a blank Panel instead of null, so a missing file and an empty panel
            // look alike.
            return new Panel();
        }
    }

    public List<Panel> LoadAllPanels()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO LOAD ALL PANELS ***************");
        List<Panel> result = new List<Panel>();

        // This runs outside the try, so a missing directory throws to the caller. The files are
        // ordered by descending CreationTime, which puts the newest first.
        List<FileInfo> fileInfos = (from f in Directory.GetFiles(ConfigAndCache.panelSaveDir) select new FileInfo(f)).OrderByDescending(f => f.CreationTime).ToList();

        for (var i = 0; i < fileInfos.Count; i++)
        {
            // Any file without the .panel extension in the directory is ignored.
            if (fileInfos[i].Name.EndsWith(".panel"))
            {
                try
                {
                    using Stream stream = File.Open(fileInfos[i].FullName, FileMode.Open, FileAccess.Read);
                    BinaryFormatter deserializer = new BinaryFormatter();
                    Panel nextPanel = (Panel)deserializer.Deserialize(stream);
                    stream.Close();

                    // The extension is cut at its last occurrence, so "Hero_001.panel" becomes
                    // "Hero_001".
                    nextPanel.fileName = fileInfos[i].Name.Substring(0, fileInfos[i].Name.LastIndexOf(".panel"));
                    result.Add(nextPanel);
                }
                catch (Exception ex)
                {
                    // A bad file is only logged, so the returned list may hold fewer panels than
                    // there are .panel files.
                    Debug.Log("Failed to load panel: " + ex);
                }
            }
        }
        Debug.Log("*************** END TRYING TO LOAD ALL PANELS ***************");
        return result;
    }

    public List<Panel> LoadAppPanels()
    {
        // This loader has no app panels and always returns an empty list.
        return new List<Panel>();
    }

    /// <summary>The name is the one the character was saved under.</summary>
    public WizardCharacter LoadCharacter(string name)
    {
        // The "/" to "_" replacement matches BinarySaver, so "Bob/Red" reads Bob_Red.character.
        // The as cast yields null if the file holds some other type.
        return LoadFile(ConfigAndCache.characterSaveDir + "/" + name.Replace("/", "_") + ".character") as WizardCharacter;
    }

    public Character2 LoadOldCharacter(string name)
    {
        return LoadFile(ConfigAndCache.characterSaveDir + "/" + name.Replace("/", "_") + ".oldcharacter") as Character2;
    }

    /// <summary>Null for a missing or broken file.</summary>
    private object LoadFile(string filePath)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        try
        {
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                return new BinaryFormatter().Deserialize(stream);
        }
        catch (Exception ex)
        {
            Debug.Log("Loading of " + filePath + " failed: " + ex);
            return null;
        }
    }

    public List<WizardCharacter> LoadAllCharacters()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO LOAD ALL CHARACTERS ***************");
        List<WizardCharacter> result = new List<WizardCharacter>();

        // This uses the same newest-first ordering as panels. Only .character files are read, so
        // .oldcharacter files never appear here.
        List<FileInfo> fileInfos = (from f in Directory.GetFiles(ConfigAndCache.characterSaveDir) select new FileInfo(f)).OrderByDescending(f => f.CreationTime).ToList();

        for (var i = 0; i < fileInfos.Count; i++)
        {
            if (fileInfos[i].Name.EndsWith(".character"))
            {
                try
                {
                    using Stream stream = File.Open(fileInfos[i].FullName, FileMode.Open, FileAccess.Read);
                    BinaryFormatter deserializer = new BinaryFormatter();
                    WizardCharacter nextCharacter = (WizardCharacter)deserializer.Deserialize(stream);
                    stream.Close();

                    // Characters get no file name assigned. Their saved name alone determines the
                    // file.
                    result.Add(nextCharacter);
                }
                catch (Exception e)
                {
                    Debug.Log("Loading of character failed " + e);
                }
            }
        }
        Debug.Log("*************** END TRYING TO LOAD ALL CHARACTERS ***************");
        return result;
    }
}
