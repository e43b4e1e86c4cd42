using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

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
        panel.isSaved = true;
        int count = 0;
        string tempFilename;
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
                tempFilename = panel.fileName + '_' + count.ToString("D3");
                count++;
            }
            panel.fileName = tempFilename;
        }
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream saveFile = File.Create(ConfigAndCache.panelSaveDir + "/" + panel.fileName + ".panel");
            formatter.Serialize(saveFile, panel);
            saveFile.Close();
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Save failed: " + ex);
        }
        Debug.Log("*************** END TRYING TO SAVE PANEL ***************");
        return tempFilename;
    }

    public void Save(WizardCharacter wc)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("*************** TRYING TO SAVE CHARACTER ***************");

        string filename = wc.name.Replace("/", "_");

        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream saveFile = File.Create(ConfigAndCache.characterSaveDir + "/" + filename + ".character");
            formatter.Serialize(saveFile, wc);
            saveFile.Close();
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Save failed: " + ex);
        }
        Debug.Log("*************** END TRYING TO SAVE CHARACTER ***************");
    }
}
