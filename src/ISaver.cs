/*
 * Saves panels, both character types and a recent-character list; panel saves take an overwrite
 * flag and return a string.
 */
using System.Collections.Generic;

public interface ISaver
{
    string Save(Panel panel, bool overwrite);

    bool PanelExists(string filename);

    void Save(Character2 c2);

    void Save(WizardCharacter wc);

    void Save(List<Character> recentCharacters);
}
