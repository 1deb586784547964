using UnityEngine;

/// <summary>
/// Orthographic camera sizes for a map of cells of size 1, seen through a camera whose viewport
/// rect has the given width and height (0..1 of the screen).
/// </summary>
public class ToolScreen {
    /// <summary>
    /// CameraCtrl.Init's lower zoom limit; a maximum below it would be unusable.
    /// </summary>
    private const float ZOOM_MIN = 20f;

    private ToolScreen() { }
    public static ToolScreen CreateInstance() {
        return new ToolScreen();
    }

    /// <summary>
    /// The largest size whose view stays inside the map, so no black border shows.
    /// </summary>
    public float GetZoomMax(Point2Int mapSize, Vector2 viewRect) {
        float aspect = GetAspect(viewRect);
        return Mathf.Max(Mathf.Min(mapSize.row * 0.5f, mapSize.column * 0.5f / aspect), ZOOM_MIN);
    }

    /// <summary>
    /// The smallest size that shows the whole map.
    /// </summary>
    public float GetZoomMaxFullMap(Point2Int mapSize, Vector2 viewRect) {
        float aspect = GetAspect(viewRect);
        return Mathf.Max(Mathf.Max(mapSize.row * 0.5f, mapSize.column * 0.5f / aspect), ZOOM_MIN);
    }

    private static float GetAspect(Vector2 viewRect) {
        return (Screen.width * viewRect.x) / (Screen.height * viewRect.y);
    }
}
