/*
 * Builds and sizes the world-space background canvas that shows the map sprite. The private
 * constructor instantiates the prefab at once, so CreateInstance returns an object whose view is
 * ready. SetCanvasSize then fits the canvas and its eight frame pieces to the map in world units,
 * and DestroySystem removes the view.
 */
using System;
using UnityEngine;

public class CanvasWorldBackground
{
    public CanvasWorldBackgroundView CanvasView { get; private set; }

    private CanvasWorldBackground()
    {
        this.CreateView();
    }

    public static CanvasWorldBackground CreateInstance()
    {
        return new CanvasWorldBackground();
    }

    public void SetCanvasSize(Point2Int mapSize)
    {
        this.CanvasView.CachedRectTransform.sizeDelta = new Vector2(mapSize.column, mapSize.row);
        // Centred at half the map size, the canvas covers 0..columns by 0..rows; it sits at z 20,
        // behind the foreground canvas at z -20.
        this.CanvasView.CachedRectTransform.position = new Vector3(mapSize.column * 0.5f, mapSize.row * 0.5f, 20f);
        float halfColumn = mapSize.column * 0.5f;
        float halfRow = mapSize.row * 0.5f;
        MapFrame mapFrame = this.CanvasView.MapFrame;
        // Corner pieces are half the map on each axis, and edge pieces span the full map along
        // their edge: a 40 x 30 map gives 20 x 15 corners, 40 x 15 top and bottom, and 20 x 30
        // left and right.
        mapFrame.TopLeft.sizeDelta = new Vector2(halfColumn, halfRow);
        mapFrame.TopCenter.sizeDelta = new Vector2(mapSize.column, halfRow);
        mapFrame.TopRight.sizeDelta = new Vector2(halfColumn, halfRow);
        mapFrame.CenterLeft.sizeDelta = new Vector2(halfColumn, mapSize.row);
        mapFrame.CenterRight.sizeDelta = new Vector2(halfColumn, mapSize.row);
        mapFrame.BottomLeft.sizeDelta = new Vector2(halfColumn, halfRow);
        mapFrame.BottomCenter.sizeDelta = new Vector2(mapSize.column, halfRow);
        mapFrame.BottomRight.sizeDelta = new Vector2(halfColumn, halfRow);
        return;
    }
    public void SetMapSprite(Sprite sprite)
    {
        this.CanvasView.Map.sprite = sprite;
        return;
    }

    public void DestroySystem()
    {
        if (this.CanvasView == null) LogUtils.Wtf();
        // Detaching first takes the view out of its parent's children at once, since
        // Object.Destroy only removes it at the end of the frame.
        this.CanvasView.CachedTransform.SetParent(null);
        UnityEngine.Object.Destroy(this.CanvasView.CachedGameObject);
    }

    private void CreateView()
    {
        if (this.CanvasView != null)
        {
            throw new Exception(this.GetType() + ": view already exist");
        }
        // The view goes under Game.ViewTransform when Game.View exists; otherwise it is created at
        // the origin with no parent.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/CanvasWorldBackground");
        GameObject gameObject = Game.View != null
            ? Tool.Builder.CreateChild(Game.ViewTransform, prefab)
            : Tool.Builder.CreateGameObject(prefab, Vector3.zero, default(Quaternion));
        this.CanvasView = gameObject.GetComponent<CanvasWorldBackgroundView>();
        return;
    }
    private string GetMapTexture(Point2Int mapSize)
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
        return text;
    }
}
