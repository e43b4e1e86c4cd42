/*
 * Writes panels and characters with BinaryFormatter into the save directories, under the names
 * that BinaryLoader reads back. Saving a panel picks a file name that is not yet taken unless it
 * is overwriting the panel's existing file. It records success in isSaved and returns the chosen
 * name. Characters are written under their name with "/" turned into "_", replacing any file that
 * already has that name.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;

public class BinarySaver : ISaver
{
    public BinarySaver()
    {
    }

    public bool PanelExists(string filename)
    {
        return File.Exists(ConfigAndCache.panelSaveDir + "/" + filename + ".panel");
    }

    public string Save(Panel panel, bool overwrite)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO SAVE PANEL ***************");
        // isSaved is set optimistically here and cleared in the catch if writing fails.
        panel.isSaved = true;
        int count = 0;
        string tempFilename;
        // A new name is derived when the panel has never been saved or the caller declines to
        // overwrite. Forcing overwrite to false sends both cases through the collision loop.
        if (panel.fileName == string.Empty || overwrite==false)
        {
            tempFilename = Helpers.Instance.SanitiseFileName(panel.name);
            panel.fileName = tempFilename;
            overwrite = false;
        }
        else
        {
            tempFilename = panel.fileName;
        }
        if (!overwrite)
        {
            while (File.Exists(ConfigAndCache.panelSaveDir + "/" + tempFilename + ".panel"))
            {
                // The suffix goes on the base name, not on the previous candidate. If Hero.panel
                // exists, the loop tries Hero_000, then Hero_001, and so on.
                tempFilename = panel.fileName + '_' + count.ToString("D3");
                count++;
            }
            panel.fileName = tempFilename;
        }
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream saveFile = File.Create(ConfigAndCache.panelSaveDir + "/" + panel.fileName + ".panel");
            formatter.Serialize(saveFile, panel);
            saveFile.Close();
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Save failed: " + ex);
            panel.isSaved = false;
        }
        Debug.Log("*************** END TRYING TO SAVE PANEL ***************");
        // The name is returned even if the write failed, so callers must check isSaved.
        return tempFilename;
    }

    public void Save(WizardCharacter wc)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO SAVE CHARACTER ***************");

        // This is the same replacement the loader uses, so names that differ only by "/" versus
        // "_" share one file.
        string filename = wc.name.Replace("/", "_");

        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream saveFile = File.Create(ConfigAndCache.characterSaveDir + "/" + filename + ".character");
            formatter.Serialize(saveFile, wc);
            saveFile.Close();
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Save failed: " + ex);
        }
        Debug.Log("*************** END TRYING TO SAVE CHARACTER ***************");
    }

    public void Save(Character2 c2)
    {
        SaveFile(ConfigAndCache.characterSaveDir + "/" + c2.name.Replace("/", "_") + ".oldcharacter", c2);
    }

    /// <summary>
    /// Kept in one file beside the characters, under an extension that LoadAllCharacters doesn't read.
    /// </summary>
    public void Save(List<Character> recentCharacters)
    {
        SaveFile(ConfigAndCache.characterSaveDir + "/recent.characters", recentCharacters);
    }

    private void SaveFile(string path, object content)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream saveFile = File.Create(path))
                formatter.Serialize(saveFile, content);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Save failed: " + ex);
        }
    }
}
