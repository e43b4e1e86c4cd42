	/*
	 * Wraps a single Character2, which stays null until it is assigned.
	 */
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Runtime.Serialization.Formatters.Binary;
	

public class WizardData {
    public Character2 character;

    public WizardData(){
    }
}
