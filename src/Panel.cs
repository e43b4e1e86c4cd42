using System;
using System.Collections.Generic;

/// <summary>
/// One comic panel: its background, the assets placed on it and its camera.
/// </summary>
[Serializable]
public class Panel
{
    public string name = "Panel";
    /// <summary>
    /// Empty until the panel is saved or loaded; then the file it lives in, without extension.
    /// </summary>
    public string fileName = string.Empty;
    public bool isSaved;
    public float width, height;
    public Background background;
    public List<Asset> assets = new List<Asset>();
    public PanelCamera camera;

    /// <summary>The panel takes the background's size.</summary>
    public void SetBackground(Background background)
    {
        this.background = background;
        width = background.width;
        height = background.height;
    }

    public List<Asset> GetAssets()
    {
        return assets;
    }
}
