using UnityEngine;

/// <summary>
/// Script to manager webviews in our app
/// </summary>
public class WebViewManager : MonoBehaviour {
}
