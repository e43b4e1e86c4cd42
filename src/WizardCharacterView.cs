/*
 * Wizard character view that uses the base sprite view behaviour unchanged.
 */
using UnityEngine;

public class WizardCharacterView : RenderView {

}
