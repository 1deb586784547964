/*
 * Owns the background and foreground canvases for a map and files each object it is given into the
 * matching layer container. The expected order is CreateInstance, then
 * InitBackgroundAndForeground, then InitBackgroundMap and InitIcon, which needs
 * CameraCtrl.Instance to exist. DestroySystem removes the zoom listeners only if InitIcon ran,
 * then destroys both canvases. Icons added on the zoom path take the camera's orthographic size as
 * their scale, and five containers are rescaled on every zoom change, so those icons keep a steady
 * on-screen size. Borders, names, rocks, forts and creation icons keep their own scale.
 */
using UnityEngine;

public class CanvasWorldSpace
{
    /// <summary>
    /// Orthographic size read at the last refresh; it stays 0 until a zoom change first triggers a
    /// refresh, so icons added on the zoom path before then get scale (0, 0, 1).
    /// </summary>
    private float _lastGuiScale;
    /// <summary>
    /// Set by InitIcon, so DestroySystem removes the zoom listeners only when they were added.
    /// </summary>
    private bool _initedIcon;
    public CanvasWorldBackground Background { get; private set; }
    public CanvasWorldForeground Foreground { get; private set; }

    private ChangeEvent _changeEventListeners;

    private CanvasWorldSpace()
    {
    }

    public static CanvasWorldSpace CreateInstance()
    {
        return new CanvasWorldSpace();
    }
    /// <summary>
    /// Both canvases are created and sized here, and every other member that reads Background or
    /// Foreground needs this call first.
    /// </summary>
    public void InitBackgroundAndForeground(Point2Int mapSize)
    {
        this.Background = CanvasWorldBackground.CreateInstance();
        this.Background.SetCanvasSize(mapSize);

        this.Foreground = CanvasWorldForeground.CreateInstance();
        this.Foreground.SetCanvasSize(mapSize);
        return;
    }
    public void InitBackgroundMap(Point2Int mapSize)
    {
        this.SetBackgroundMap(this.GetMapTexture(mapSize));
        return;
    }
    /// <summary>
    /// Points the foreground canvas at the camera and subscribes one refresh per zoom-scaled
    /// container. Anim battle icons are not among them, so they keep the scale they got when added.
    /// </summary>
    public void InitIcon()
    {
        this.Foreground.Canvas.worldCamera = CameraCtrl.Instance.CachedCamera;
        CameraCtrl.Instance.AddZoomListener(this.RefreshPlayerIcons);
        CameraCtrl.Instance.AddZoomListener(this.RefreshDeclareWarIcons);
        CameraCtrl.Instance.AddZoomListener(this.RefreshDeclarePeaceIcons);
        CameraCtrl.Instance.AddZoomListener(this.RefreshAttackIcons);
        CameraCtrl.Instance.AddZoomListener(this.RefreshDefenseIcons);
        this._initedIcon = true;
        return;
    }

    public void DestroySystem()
    {
        if (this._initedIcon)
        {
            CameraCtrl.Instance.RemoveZoomListener(this.RefreshPlayerIcons);
            CameraCtrl.Instance.RemoveZoomListener(this.RefreshDeclareWarIcons);
            CameraCtrl.Instance.RemoveZoomListener(this.RefreshDeclarePeaceIcons);
            CameraCtrl.Instance.RemoveZoomListener(this.RefreshAttackIcons);
            CameraCtrl.Instance.RemoveZoomListener(this.RefreshDefenseIcons);
        }
        this.Background.DestroySystem();
        this.Foreground.DestroySystem();
        return;
    }

    public void SetBackgroundMap(Sprite sprite)
    {
        Tool.DataIntegrity.CheckNotNull(this.Background);
        this.Background.SetMapSprite(sprite);
        return;
    }

    /// <summary>
    /// Rocks go under the background's rock layer through its RectTransform, while all other kinds
    /// go under foreground containers.
    /// </summary>
    public void AddRock(params Transform[] transforms)
    {
        for (int i = 0; i < transforms.Length; ++i)
        {
            this.AddTransformWithoutZoom(transforms[i], this.Background.CanvasView.RockView.CachedRectTransform);
        }
        return;
    }
    public void AddBorder(params Transform[] transforms)
    {
        for (int i = 0; i < transforms.Length; ++i)
        {
            this.AddTransformWithoutZoom(transforms[i], this.Foreground.CanvasView.BordersView.CachedTransform);
        }
        return;
    }
    public void AddName(Transform transform)
    {
        this.AddTransformWithoutZoom(transform, this.Foreground.CanvasView.NamesView.CachedTransform);
    }
    public void AddPlayerIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.PlayerIconsView.CachedTransform);
    }
    public void AddDeclareWarIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.DeclareWarIconsView.CachedTransform);
    }
    public void AddDeclarePeaceIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.DeclarePeaceIconsView.CachedTransform);
    }
    public void AddAttackIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.AttackIconsView.CachedTransform);
    }
    public void AddRebelIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.AttackIconsView.CachedTransform);
    }
    public void AddDefenseIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.DefenseIconsView.CachedTransform);
    }
    public void AddAnimBattleIcon(Transform transform)
    {
        this.AddTransformWithZoom(transform, this.Foreground.CanvasView.AnimBattleIconsView.CachedTransform);
    }
    public void AddFortIcon(Transform transform)
    {
        this.AddTransformWithoutZoom(transform, this.Foreground.CanvasView.FortIconsView.CachedTransform);
    }
    public void AddCreationIcon(Transform transform)
    {
        this.AddTransformWithoutZoom(transform, this.Foreground.CanvasView.CreationIconsView.CachedTransform);
    }

    private void RefreshPlayerIcons()
    {
        this.RefreshGuiScale(this.Foreground.CanvasView.PlayerIconsView.CachedTransform);
    }
    private void RefreshDeclareWarIcons()
    {
        this.RefreshGuiScale(this.Foreground.CanvasView.DeclareWarIconsView.CachedTransform);
    }
    private void RefreshDeclarePeaceIcons()
    {
        this.RefreshGuiScale(this.Foreground.CanvasView.DeclarePeaceIconsView.CachedTransform);
    }
    private void RefreshAttackIcons()
    {
        this.RefreshGuiScale(this.Foreground.CanvasView.AttackIconsView.CachedTransform);
    }
    private void RefreshDefenseIcons()
    {
        this.RefreshGuiScale(this.Foreground.CanvasView.DefenseIconsView.CachedTransform);
    }
    /// <summary>
    /// Stores the current zoom before the empty check, so later AddTransformWithZoom calls use it
    /// even when this container has no children. Each child gets x and y scale equal to the
    /// orthographic size, so size 20 gives (20, 20, 1).
    /// </summary>
    private void RefreshGuiScale(Transform transform)
    {
        this._lastGuiScale = CameraCtrl.Instance.Zoom;
        int childCount = transform.childCount;
        if (childCount == 0)
        {
            return;
        }
        for (int i = 0; i < childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            child.localScale = new Vector3(this._lastGuiScale, this._lastGuiScale, 1f);
        }
        return;
    }
    /// <summary>
    /// SetParent keeps the world position, and the scale then comes from the last refreshed zoom,
    /// so a new icon matches its siblings.
    /// </summary>
    private void AddTransformWithZoom(Transform transform, Transform parent)
    {
        transform.SetParent(parent);
        transform.localScale = new Vector3(this._lastGuiScale, this._lastGuiScale, 1f);
        return;
    }
    /// <summary>
    /// Only reparents, keeping the world position and the object's own scale.
    /// </summary>
    private void AddTransformWithoutZoom(Transform transform, Transform parent)
    {
        transform.SetParent(parent);
        return;
    }
    /// <summary>
    /// Maps the three known map sizes to their background sprite and falls back to the small one
    /// for any other size, loading it from Resources.
    /// </summary>
    private Sprite GetMapTexture(Point2Int mapSize)
    {
        string text = "Textures/wm_bg_small";
        if (mapSize == Constants.BattleMap.MAP_SMALL)
        {
            text = "Textures/wm_bg_small";
        }
        else if (mapSize == Constants.BattleMap.MAP_MEDIUM)
        {
            text = "Textures/wm_bg_medium";
        }
        else if (mapSize == Constants.BattleMap.MAP_LARGE)
        {
            text = "Textures/wm_bg_large";
        }
        return Resources.Load<Sprite>(text);
    }
}
