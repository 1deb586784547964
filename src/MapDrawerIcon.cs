using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the map's icons from the Resources prefabs through the object pool, so each icon goes back
/// with Game.Static.GameObjectPool.Push (or DestroyIcon). The caller puts the icon into its
/// CanvasWorldSpace layer; "ForZoom" icons go into the layers that scale with the camera zoom.
/// Positions are in map units: x is the column, y the row.
/// </summary>
public class MapDrawerIcon
{
    #region Methods

    private MapDrawerIcon()
    {
    }

    public static MapDrawerIcon CreateInstance()
    {
        return new MapDrawerIcon();
    }

    public void DestroySystem()
    {
    }

    public Transform CreateAttackIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconAttack", pos);
    }

    public Transform CreateDefenseIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconDefense", pos);
    }

    public Transform CreateRebelIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconRebel", pos);
    }

    public Transform CreateDeclareWarIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconDeclareWar", pos);
    }

    public Transform CreateDeclarePeaceIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconDeclarePeace", pos);
    }

    public Transform CreatePlayerIconForZoom(Vector2 pos)
    {
        return this.Pop("Prefabs/IconPlayer", pos);
    }

    public Transform CreateFortIcon(Vector2 pos)
    {
        return this.Pop("Prefabs/LandscapeFortView", pos);
    }

    /// <summary>
    /// The caller parents the star under the fort icon.
    /// </summary>
    public Transform CreateStarIcon()
    {
        return this.Pop("Prefabs/IconStar", Vector2.zero);
    }

    public Transform CreateCreationFortIcon(Vector2 pos)
    {
        return this.Pop("Prefabs/CreationView", pos);
    }

    public void DestroyIcon(GameObject icon)
    {
        Game.Static.GameObjectPool.Push(icon);
    }

    /// <summary>
    /// Puts the attack icon on the attacker's cell next to the pivot (the defender's cell under
    /// attack) and points its arrow at the pivot. With no attacker cell beside it, the icon sits on
    /// the pivot and the arrow keeps its direction.
    /// </summary>
    public void UpdatePivotInAttackIcon(Transform iconTransform, Transform arrowIcon, int attackerLandId, GridPoint2 pivot)
    {
        GridPoint2 from = pivot;
        List<GridPoint2> neighbours = GridPoint2.Get4NeighbourPointList(pivot);
        for (int i = 0; i < neighbours.Count; i++)
        {
            if (Game.MapCore.GetLandId(neighbours[i]) == attackerLandId)
            {
                from = neighbours[i];
                break;
            }
        }

        Vector2 fromPos = Tool.Convert.GetVector2WithOffset(from);
        iconTransform.position = new Vector3(fromPos.x, fromPos.y, ICON_Z);
        if (from != pivot)
        {
            arrowIcon.rotation = Quaternion.LookRotation(Vector3.forward, Tool.Convert.GetVector2WithOffset(pivot) - fromPos);
        }
    }

    /// <summary>
    /// The battle icon over the pivot, scaled by the cells captured (up to double at 20 cells).
    /// </summary>
    public Coroutine AnimateWar(GridPoint2 pivot, int capturedCellCount)
    {
        return this.StartAnimateWar(pivot, 1f + Mathf.Min(capturedCellCount, 20) * 0.05f);
    }

    /// <summary>
    /// The battle icon over a besieged fort, double size when the fort falls.
    /// </summary>
    public Coroutine AnimateWar(GridPoint2 pivot, bool isFortDestroyed)
    {
        return this.StartAnimateWar(pivot, isFortDestroyed ? 2f : 1f);
    }

    private Coroutine StartAnimateWar(GridPoint2 pivot, float scale)
    {
        return Game.View.StartCoroutine(this.AnimateWarInner(pivot, scale));
    }

    private IEnumerator AnimateWarInner(GridPoint2 pivot, float scale)
    {
        if (Game.IsSkip) { yield break; }

        Transform icon = this.Pop("Prefabs/IconAnimBattle", Tool.Convert.GetVector2WithOffset(pivot));
        Game.CanvasWorldSpace.AddAnimBattleIcon(icon);
        icon.localScale *= scale;

        // A skip (a tap) ends the animation at the next frame.
        for (float time = 0f; time < WAR_DURATION && !Game.IsSkip; time += Time.deltaTime)
        {
            yield return null;
        }

        Game.Static.GameObjectPool.Push(icon.gameObject);
    }

    private Transform Pop(string prefabPath, Vector2 pos)
    {
        GameObject prefab = Tool.Resources.LoadDirectly<GameObject>(prefabPath);
        return Game.Static.GameObjectPool.Pop(prefab, new Vector3(pos.x, pos.y, ICON_Z), Quaternion.identity).transform;
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// In front of the names (-40) and the borders (-30, -32).
    /// </summary>
    private const float ICON_Z = -45f;

    private const float WAR_DURATION = 1f;

    #endregion Fields
}
