/*
 * Character view that uses the base sprite view behaviour unchanged.
 */
using UnityEngine;

public class CharacterView : RenderView {

}
