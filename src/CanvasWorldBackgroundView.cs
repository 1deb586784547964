/*
 * Holds the inspector-set map image, rock layer and frame of the background prefab, and checks in
 * Awake that each is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasWorldBackgroundView : RectView
{
    public Image Map;
    public RectView RockView;
    public MapFrame MapFrame;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(this.Map);
        Tool.DataIntegrity.CheckNotNull(this.RockView);
        Tool.DataIntegrity.CheckNotNull(this.MapFrame);
        return;
    }
}
