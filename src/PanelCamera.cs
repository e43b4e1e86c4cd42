/*
 * Keeps the panel view's position, orthographic size and scale, and drives Camera.main from them.
 * Only ortographicSize, x, y and scale are written to JSON; after loading, ReInitialize binds the
 * panel and pushes the saved size to the camera. Dragging works as a pair: resetPreviousPosition
 * records an offset between the camera and the pointer, then each TryToMove puts the camera at the
 * negated pointer plus that offset. TryToMove and TryToZoom change Camera.main directly and never
 * update the stored x, y or ortographicSize.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class PanelCamera
{

    [JsonProperty]
    public float ortographicSize;
    
    [JsonProperty]
    private float x;

    [JsonProperty]
    private float y;

    /// <summary>
    /// When scale is absent from the JSON, Json.NET fills it with 1 rather than leaving 0.
    /// </summary>
    [DefaultValue(1), JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
    private float scale; 

    public Panel panel;
    [System.NonSerialized]
    private Vector3 position;
    [System.NonSerialized]
    private Vector3 previousPosition;
    [System.NonSerialized]
    private Vector3 offset;


    private static float DEFAULT_SIZE = 1200; 
    private static float MAX_ZOOM_IN = 400; 

    private float speed = 1000; 
    private float zoomSpeed = 100000;


    /// <summary>
    /// Json.NET runs this before it fills fields, so x and y are still 0 here and both positions
    /// start at (0, 0, -10).
    /// </summary>
    public PanelCamera()
    {
        position = new Vector3(x, y, -10);
        previousPosition = new Vector3(x, y, -10);

    }
    public PanelCamera(Panel panel, Vector3 position, float orthographicSize)
    {
        this.panel = panel;
        this.position = position;
        this.x = position.x;
        this.y = position.y;
        previousPosition = position;
        ortographicSize = orthographicSize;
        // Scale is the size relative to the default size times the correction factor, e.g. size
        // 1200 with a default of 600 and factor 1 gives 2.
        this.scale = orthographicSize / (ConfigAndCache.defaultCameraOrtographicSize * ConfigAndCache.aspectRatioCorrectionFactor);   
    }
    public PanelCamera(Panel panel) 
    {        
        this.scale = 1;
        // Divides the live camera size by the correction factor each time this constructor runs.
        Camera.main.orthographicSize = Camera.main.orthographicSize / ConfigAndCache.aspectRatioCorrectionFactor;
        this.panel = panel;
        position = new Vector3(0, 0, -10);
        previousPosition = new Vector3(0, 0, -10);
        SetPosition(position);
    }

    public void TryToMove(Vector3 position)
    {
        float cameraWidth = panel.width / 2 - (Camera.main.orthographicSize * Screen.width / Screen.height);
        float cameraHeight = panel.height / 2 - Camera.main.orthographicSize;
        Vector3 targetPosition = new Vector3(-position.x, -position.y, -10) + offset;
     
        float progress = 0;
        // Time.deltaTime stays the same within one call, so the loop finishes in a single frame
        // once progress passes 1 (deltaTime 0.016 times speed 1000 gives 16 on the first pass);
        // Vector3.Lerp clamps that step, so the camera lands exactly on the target.
        while (progress <= 1)
        {
            progress = progress + Time.deltaTime * speed;
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPosition, progress);
        }
            previousPosition = position;

    }
    public void resetPreviousPosition(Vector3 position)
    {
        previousPosition = new Vector3(0, 0, -10);
        // Example: camera at (100, 0, -10) and pointer at (10, 0) give offset (110, 0, 0); a later
        // TryToMove to (30, 0) then targets (-30, 0, -10) + (110, 0, 0) = (80, 0, -10), moving the
        // view 20 units against the pointer.
        offset = Camera.main.transform.position - new Vector3(-position.x, -position.y, -10);
    }

    public void TryToZoom(float amount)
    {        
        float currentSize = Camera.main.orthographicSize;
        // Bounds scale with the correction factor: with factor 1, size 1000 and amount 3500 clamp
        // to 4096, and a result below 400 is raised to 400.
        float zoom = Mathf.Clamp(currentSize + amount, MAX_ZOOM_IN / ConfigAndCache.aspectRatioCorrectionFactor, 4096 / ConfigAndCache.aspectRatioCorrectionFactor);
        ZoomCamera(zoom);
     
    }

    public void SetPanel(Panel panel)
    {
        this.panel = panel;
    }

    public Vector3 GetPosition()
    {
        // Returns the stored coordinates, not Camera.main's current position.
        return new Vector3(x, y, -10);
    }
    public float GetZoom()
    {
        return ortographicSize;
    }

    public float GetScale()
    {
        return scale;
    }
    private void SetPosition(Vector3 position)
    {
        this.position = position;
        x = position.x;
        y = position.y;
    }

    public void SetPositionAndSize(Vector3 position, float ortographicSize) 
    {
        this.position = position;
        x = position.x;
        y = position.y;
        this.ortographicSize = ortographicSize;
    }

    public void ReInitialize(Panel panel) 
    {
        this.panel = panel;       
        // Applies the correction factor to the loaded size before the camera gets it; scale then
        // follows the same formula as the positioned constructor.
        ortographicSize = ortographicSize / ConfigAndCache.aspectRatioCorrectionFactor;
        Camera.main.orthographicSize = ortographicSize;
        scale = ortographicSize / (ConfigAndCache.defaultCameraOrtographicSize * ConfigAndCache.aspectRatioCorrectionFactor);    
    }

    private void MoveCamera(Vector3 position)
    {
            
    }

    private void ZoomCamera(float ortographicSize) {
                
        // Like TryToMove, this finishes within one call.
        float progress = 0;
        while (progress <= 1)
        {
            progress = progress + Time.deltaTime * zoomSpeed;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, ortographicSize, progress);            
            
            foreach (Asset asset in panel.GetAssets()) 
            {
                // Only assets whose exact runtime type is Speechbubble match, not subclasses; each
                // gets scale recomputed from the camera's current size.
                if (asset.GetType() == typeof(Speechbubble)) 
                {
                    scale = Camera.main.orthographicSize / (ConfigAndCache.defaultCameraOrtographicSize * ConfigAndCache.aspectRatioCorrectionFactor);
                    asset.Scale(scale);                
                }
            }
            
        }
    }    
}
