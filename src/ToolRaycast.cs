using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolRaycast {
    private ToolRaycast() { }
    public static ToolRaycast CreateInstance() {
        return new ToolRaycast();
    }

    /// <summary>
    /// The UI objects under a screen position, through the current EventSystem.
    /// </summary>
    public List<RaycastResult> GetRaycastListUiObjectOverPointer(Vector2 screenPosition) {
        var eventData = new PointerEventData(EventSystem.current) { position = screenPosition };
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results;
    }
}
