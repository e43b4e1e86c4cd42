/*
 * Object view that uses the base sprite view behaviour unchanged.
 */
using UnityEngine;

public class ObjectView : RenderView {
    
}
