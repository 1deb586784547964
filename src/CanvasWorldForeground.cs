/*
 * Builds and sizes the world-space foreground canvas that holds the overlay containers drawn over
 * the map. The private constructor instantiates the prefab immediately, and CreateView also
 * fetches the Canvas component on the view, which CanvasWorldSpace later points at the camera;
 * both are checked for null. SetCanvasSize covers the map rectangle at z -20, in front of the
 * background at z 20, and DestroySystem detaches and destroys the view.
 */
using System;
using UnityEngine;

public class CanvasWorldForeground
{
    public CanvasWorldForegroundView CanvasView { get; private set; }
    public Canvas Canvas { get; private set; }

    private CanvasWorldForeground()
    {
        this.CreateView();
    }

    public static CanvasWorldForeground CreateInstance()
    {
        return new CanvasWorldForeground();
    }

    public void SetCanvasSize(Point2Int mapSize)
    {
        this.CanvasView.CachedRectTransform.sizeDelta = new Vector2(mapSize.column, mapSize.row);
        this.CanvasView.CachedRectTransform.position = new Vector3(mapSize.column * 0.5f, mapSize.row * 0.5f, -20f);
        return;
    }

    public void DestroySystem()
    {
        if (this.CanvasView == null) LogUtils.Wtf();
        this.CanvasView.CachedTransform.SetParent(null);
        UnityEngine.Object.Destroy(this.CanvasView.CachedGameObject);
    }

    private void CreateView()
    {
        if (this.CanvasView != null)
        {
            throw new Exception(this.GetType() + ": view already exist");
        }
        GameObject prefab = Resources.Load<GameObject>("Prefabs/CanvasWorldForeground");
        GameObject gameObject = Game.View != null
            ? Tool.Builder.CreateChild(Game.ViewTransform, prefab)
            : Tool.Builder.CreateGameObject(prefab, Vector3.zero, default(Quaternion));
        this.CanvasView = gameObject.GetComponent<CanvasWorldForegroundView>();
        Tool.DataIntegrity.CheckNotNull(this.CanvasView);
        this.Canvas = this.CanvasView.CachedTransform.GetComponent<Canvas>();
        Tool.DataIntegrity.CheckNotNull(this.Canvas);
        return;
    }
}
