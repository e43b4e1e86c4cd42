/*
 * Loads characters and panels by name, or all of them as lists.
 */
using System.Collections.Generic;

public interface ILoader
{
    WizardCharacter LoadCharacter(string name);

    /// <summary>
    /// Returns the older Character2 type, not WizardCharacter.
    /// </summary>
    Character2 LoadOldCharacter(string name);

    Panel LoadPanel(string name);

    List<WizardCharacter> LoadAllCharacters();

    List<Panel> LoadAllPanels();

    List<Panel> LoadAppPanels();
}
