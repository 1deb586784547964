/*
 * Plays an attack animation as a coroutine on Game.View, taking defender cells one group at a time
 * and drawing them as a translucent red mesh in a pooled view. It copies the current land ids of
 * the block area into MapCore's buffer map. Each taken cell is marked there with
 * BUFF_MAP_CLEAR_VALUE, and smoothing keys are updated from that buffer, with the mesh rebuilt
 * after every group. When the cells run out or Game.IsSkip is set, the buffer is cleared and the
 * view goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its animation of invasion and relocation
/// This animation is up of map, it does not belong to maindrawer
/// Thats because it use Object Pool.
/// </summary>
public class MapDrawerAnimMap
{
    #region Methods

    private MapDrawerAnimMap()
    {
    }

    public static MapDrawerAnimMap CreateInstance()
    {
        return new MapDrawerAnimMap();
    }

    public void DestroySystem()
    {
    }

    public Coroutine Animate(int attackerCsid, AnimateBlock block)
    {
        return Game.View.StartCoroutine(this.AnimateDrawInner(attackerCsid, block));
    }

    private IEnumerator AnimateDrawInner(int attackerCsid, AnimateBlock animBlock)
    {
        // If a skip is already in effect, nothing is drawn.
        if (Game.IsSkip) { yield break; }

        LandscapeCountryView animView = CreateAnimView();

        // These fields are reset on every run, so each run starts from the current map size and
        // land ids.
        _animKeySize = Game.MapCore.Size;

        // Fill buffer map with lastest ids of defender
        for (int row = animBlock.BlockRowMin; row <= animBlock.BlockRowMax; ++row)
        {
            for (int column = animBlock.BlockColumnMin; column <= animBlock.BlockColumnMax; ++column)
            {
                GridPoint2 point = GridPoint2.Get(row, column);
                Game.MapCore.SetLandIdInBufferMap(Game.MapCore.GetLandId(point), point);
            }
        }

        // Fill anim map with atacker csid
        _animKeys = new short[GridPoint2.GridLength];
        for (int row = 0; row < GridPoint2.GridSize.row; ++row)
        {
            for (int column = 0; column < GridPoint2.GridSize.column; ++column)
            {
                int index = row * GridPoint2.GridSize.column + column;
                // With smoothing off every key is 0; otherwise keys come from the live land id
                // map, not from the buffer.
                _animKeys[index] = Game.Static.Settings.ShowSmoothingAnimMap ? Tool.Smoothing.GetSmoothKey(Game.MapCore._landIdMap, Game.MapCore.Size, row, column) : (short)0;
            }
        }

        // Clear pool and update
        _cells.Clear();
        this.RefreshAnimMap(animView, animBlock);

        int i = 0;
        _offsetTime = 0;
        _animTimeRest = 0;
        while (i < animBlock.DefenderCellArray.Length)
        {
            // Frame time accumulates, and when the remaining time runs out the next group is
            // taken.
            _animTimeRest -= Game.Time.DeltaTime;

            if (_animTimeRest <= 0)
            {
                // Each group shortens the wait by 0.001 seconds, so the animation speeds up: the
                // first wait is 0.099 seconds and the second 0.098.
                _offsetTime += 0.001f;
                _animTimeRest += PERIOD - _offsetTime;
                bool isWave = false;

                // Takes at least one cell and stops after a cell whose index is listed in
                // WaveIndexes: with indexes 2 and 5, the groups are cells 0 to 2, then cells 3 to
                // 5.
                do
                {
                    GridPoint2 coord = animBlock.DefenderCellArray[i];
                    Game.MapCore.SetLandIdInBufferMap(BUFF_MAP_CLEAR_VALUE, coord);
                    _cells.Add(coord);
                    Tool.Smoothing.UpdateKeys(_animKeys, Game.MapCore._bufferMap, Game.MapCore.Size, coord.row, coord.column);

                    for (int iWave = 0; iWave < animBlock.WaveIndexes.Count; ++iWave)
                    {
                        if (animBlock.WaveIndexes[iWave] == i)
                        {
                            isWave = true;
                            break;
                        }
                    }

                    ++i;
                }
                while (i < animBlock.DefenderCellArray.Length && !isWave);

                Tool.Collection.Sort(_cells);
                this.RefreshAnimMap(animView, animBlock);
            }

            yield return null;

            // A skip during the animation stops it at once; the buffer is still cleared and the
            // view returned.
            if (Game.IsSkip)
            {
                break;
            }
        }

        Game.MapCore.ClearBufferMap();

        if (!Game.IsSkip)
        {
            // Without a skip the final frame stays on screen for DELAY seconds.
            yield return new WaitForSeconds(DELAY);
        }

        this.DeleteAnimView(animView);
    }

    private void RefreshAnimMap(LandscapeCountryView animView, AnimateBlock animBlock)
    {
        List<List<Vector2>> polygonList = Tool.Polygon.GetCountryPolygon(_cells, _animKeys, _animKeySize);
        Tool.Mesh.UpdateMesh(animView.CachedMeshFilter.mesh, "Attacker", polygonList);

        // Each polygon list and then the outer list go back to ListPool once the mesh is built;
        // entries are nulled first so the outer list holds no pooled lists.
        for (int i = 0; i < polygonList.Count; i++)
        {
            List<Vector2> list = polygonList[i];
            Game.Static.ListPool.Push(ref list);
            polygonList[i] = null;
        }

        Game.Static.ListPool.Push(ref polygonList);
    }

    private LandscapeCountryView CreateAnimView()
    {
        GameObject viewPrefab = Resources.Load<GameObject>("Prefabs/LandscapeCountryView");
        // Popped from the shared pool at z -10, then placed under Game.ViewTransform.
        GameObject go = Game.Static.GameObjectPool.Pop(viewPrefab, new Vector3(0, 0, -10), new Quaternion());

        LandscapeCountryView animView = go.GetComponent<LandscapeCountryView>();
        if (animView == null)
        {
            LogUtils.Wtf();
        }

        animView.CachedTransform.SetParent(Game.ViewTransform);

        // Color
        var newMaterial = new Material(Tool.Resources.LoadDirectly<Material>("Materials/LandscapeCountryView"));
        newMaterial.color = new Color(1, 0, 0, 0.4f);
        animView.UpdateMaterial(newMaterial);

        return animView;
    }

    private void DeleteAnimView(LandscapeCountryView animView)
    {
        // Detached before it goes back to the pool.
        animView.CachedTransform.parent = null;
        Game.Static.GameObjectPool.Push(animView.CachedGameObject);
    }

    private void ReplaceCsid(int[] map, int oldCsid, int newCsid)
    {
        // Replaces every oldCsid entry of the map in place.
        for (int i = 0; i < map.Length; i++)
        {
            if (map[i] != oldCsid) { continue; }
            map[i] = newCsid;
        }
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Defender cells taken so far, drawn as the attacker mesh.
    /// </summary>
    private readonly List<GridPoint2> _cells = new List<GridPoint2>();
    private float _animTimeRest;

    private short[] _animKeys;
    private Point2Int _animKeySize;

    private float _offsetTime;

    private const float PERIOD = 0.1f;

    private const float DELAY = 0.1f;

    private const int BUFF_MAP_CLEAR_VALUE = 55;

    #endregion Fields
}
