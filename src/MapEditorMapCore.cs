/*
 * Backs a grid map editor in Unity. Each grid cell has a MapCell holding the country, water or
 * rock controllers that cover it, and a plane renderer whose materials show that ownership. The
 * parallel lists in _countryCtrlsAndCells, _waterCells and _undefinedCells must stay in step with
 * the cells' controllers; every path that changes ownership updates the cell, its renderer and the
 * matching list together. Awake builds the materials. Init must then be called with world data
 * before painting, filling, placing rocks, refreshing names or exporting. Export turns the lists
 * back into saved land data, checks them for problems and writes a GameData file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor grid component. Painting and filling change ownership; rocks are laid over the cells as
/// extra controllers, separate from that ownership.
/// </summary>
public class MapEditorMapCore : MonoBehaviour
{
    /// <summary>
    /// One MapCell per grid index (GridPoint2.index), created in InitMapCells. A cell lists the
    /// controllers covering it and normally holds at most one country or water controller.
    /// </summary>
    private MapCell[] _mapCellArray;
    /// <summary>
    /// Indexed like _mapCellArray. Any change to a cell's controllers is followed by reassigning
    /// its materials from GetMaterialArray.
    /// </summary>
    private Renderer[] _planeRenderers;

    /// <summary>
    /// Per-instance copies of the scene land material, tinted in Awake, so changing their colour
    /// leaves the shared material alone.
    /// </summary>
    private Material _waterMaterial;
    private Material _undefinedMaterial;

    /// <summary>
    /// Country id to a half-transparent tinted material, filled in Awake. The int indexer in
    /// GetCountryMaterial throws KeyNotFoundException for an id not listed by
    /// Constants.GetCountryIdArray.
    /// </summary>
    private readonly Dictionary<int, Material> _countryMaterial = new Dictionary<int, Material>();

    /// <summary>
    /// Holds an entry for every country id, including countries with no cells. Export, fill
    /// counting and name refresh skip or handle the empty ones.
    /// </summary>
    private Dictionary<LandscapeCountryCtrl, List<GridPoint2>> _countryCtrlsAndCells;
    private LandscapeWaterCtrl _waterCtrl;
    private List<GridPoint2> _waterCells;
    /// <summary>
    /// Last country chosen with SetCountryId; EnableCountry reapplies it when switching back to
    /// country mode.
    /// </summary>
    private int _countryId;
    /// <summary>
    /// Labels currently on the world canvas; RefreshNames returns them all to the pool before
    /// building new ones.
    /// </summary>
    private readonly List<Transform> _nameTransformList = new List<Transform>();
    private readonly List<LandscapeRockEditorCtrl> _rockCtrls = new List<LandscapeRockEditorCtrl>();

    /// <summary>
    /// Brush used by Paint. Null means painting clears country or water ownership, leaving cells
    /// undefined.
    /// </summary>
    private LandscapeCtrl _territoryCtrl;

    /// <summary>
    /// Cells with neither a country nor a water controller; rocks do not count. Paint keeps it free
    /// of duplicates with a Contains check.
    /// </summary>
    private readonly List<GridPoint2> _undefinedCells = new List<GridPoint2>();

    /// <summary>
    /// Plane for (row, column) is centred at (column + 0.5, row + 0.5), so it covers world x in
    /// [column, column + 1). Paint's FloorToInt maps a world position back to the same cell.
    /// </summary>
    private readonly Vector2 _worldPosOffset = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// Stops a nested RefreshNames call while a refresh is still building labels.
    /// </summary>
    private bool _nameRefreshing;

    public void Awake()
    {
        // Every editor material is a copy of this one, differing only in colour.
        var sharedMaterial = MapEditorSceneCtrl.Instance.LandMaterial;

        _waterMaterial = new Material(sharedMaterial) {color = Constants.WATER_COLOR};
        _undefinedMaterial = new Material(sharedMaterial) {color = Constants.UNDEFINED_COLOR};

        foreach (var id in Constants.GetCountryIdArray())
        {
            var color = Constants.GetCountryColor(id);
            // Half alpha makes country tints translucent over the plane.
            color.a = 0.5f;
            _countryMaterial.Add(id, new Material(sharedMaterial) {color = color});
        }
    }

    private void Start()
    {
        // Starts in undefined mode. That calls SetTerritoryCtrl(null), which needs
        // _undefinedMaterial from Awake but not Init.
        EnableUndefined();
    }

    public bool UndefinedEnabled { get; private set; }

    public bool WaterEnabled { get; private set; }

    public bool RockEnabled { get; private set; }

    public bool CountryEnabled { get; private set; }

    /// <summary>
    /// The order matters. Cells and controllers must exist before restore writes into them.
    /// Undefined cells are whatever restore left unowned. Renderers are created after restore so
    /// their first materials show restored ownership. Rocks come last because refreshing their
    /// materials reads _planeRenderers.
    /// </summary>
    public void Init(WorldData worldData)
    {
        InitMapCells();
        InitCountryCtrls();
        InitWaterCtrl();
        var rockDatas = new List<LandscapeRockData>();
        // Rock entries are only collected here and placed by InitRock once renderers exist.
        ToRestoreLandscape(worldData, ref rockDatas);
        InitUndefinedCells();
        InitPlaneRenderers();
        InitRock(rockDatas);
    }

    /// <summary>
    /// Always writes the file. The checks below only add warnings to the message box and never stop
    /// the save.
    /// </summary>
    public void Export(string fileName, bool isGame)
    {
        var isUndefinedCellsFound = false;
        var isCountryFound = false;
        var isRockPivotOutOfGrid = false;
        var isRockPivotSame = false;
        var isIsolatedIsland = false;

        // Land ids are handed out in sequence: countries with cells first, then water. For
        // example, two countries take 56 and 57, and water takes 58.
        byte nextLandId = 56;
        var countryDataList = GetLandscapeCountryDataForExport(ref nextLandId);
        var waterData = GetLandscapeWaterDataForExport(ref nextLandId);

        if (countryDataList.Count != 0) isCountryFound = true;
        if (_undefinedCells.Count > 0) isUndefinedCellsFound = true;

        foreach (var countryData in countryDataList)
        {
            // Each country gets one relationship entry per other country, all set to peace.
            countryData.RelationshipArray = new CountryRelationshipData[0];
            foreach (var countryData2 in countryDataList)
            {
                if (countryData == countryData2) continue;
                var cd = new CountryRelationshipData {LandId = countryData2.Id, Peace = true};
                Tool.Collection.Add(ref countryData.RelationshipArray, cd);
            }
        }

        // MapSize copies the editor grid size, so a loaded map keeps its dimensions.
        var worldData = new WorldData()
        {
            LandscapeDataArray = new LandscapeData[0],
            MapSize = new Point2Int(GridPoint2.GridSize.row, GridPoint2.GridSize.column)
        };

        // LandscapeDataArray order is countries, then water if any, then every rock.
        foreach (var countryData in countryDataList)
        {
            Tool.Collection.Add(ref worldData.LandscapeDataArray, countryData);
        }

        if (waterData != null)
        {
            Tool.Collection.Add(ref worldData.LandscapeDataArray, waterData);
        }

        for (var i = 0; i < _rockCtrls.Count; i++)
        {
            var rockData = _rockCtrls[i].GetData();
            // A rock outside the grid is still exported; it only raises a warning.
            if (!GridPoint2.InRange(rockData.Pivot.row, rockData.Pivot.column))
            {
                isRockPivotOutOfGrid = true;
            }

            Tool.Collection.Add(ref worldData.LandscapeDataArray, rockData);
        }

        // Compares every pair once (i < j). For 3 rocks: (0,1), (0,2), (1,2).
        for (var i = 0; i < _rockCtrls.Count - 1; i++)
        {
            for (var j = i + 1; j < _rockCtrls.Count; j++)
            {
               var pivot = _rockCtrls[i].GetPivot();
               if (pivot.HasSameValues(_rockCtrls[j].GetPivot()))
               {
                   isRockPivotSame = true;
               }
            }
        }

        if (countryDataList.Count != 0)
        {
            // The player's land is a random exported country. With no countries, PlayerLandId
            // keeps its default.
            worldData.PlayerLandId = countryDataList[Random.Range(0, countryDataList.Count)].Id;
        }

        // The connectivity test looks only at country cells. It runs only when there is water.
        if (countryDataList.Count != 0 && waterData != null)
        {
            isIsolatedIsland = IsIsolatedIsland(countryDataList);
        }

        var gameData = new GameData()
        {
            TimeSystemData = new TimeSystemData(),
            WorldData = worldData,
            TriggerData = new TriggerSystemData()
        };

        var warning = new System.Text.StringBuilder();
        var warningCount = 0;

        if (isUndefinedCellsFound)
        {
            warningCount++;
            warning.AppendLine("- There are undefined cells");
        }

        // Zero countries and exactly one country give different warnings, but each counts once.
        if (!isCountryFound)
        {
            warningCount++;
            warning.AppendLine("- No countries");
        }
        else if (countryDataList.Count == 1)
        {
            warningCount++;
            warning.AppendLine("- Сountries must be greater than 1");
        }

        if (isRockPivotOutOfGrid)
        {
            warningCount++;
            warning.AppendLine("- Rock is out range grid");
        }

        if (isRockPivotSame)
        {
            warningCount++;
            warning.AppendLine("- Rock, duplicate position");
        }

        if (isIsolatedIsland)
        {
            warningCount++;
            warning.AppendLine("- Isolated island");
        }

        if (warningCount > 0)
        {
            // Prepends a header with the count. For example, two problems give "Warning 2:"
            // followed by two lines.
            warning.Insert(0, "Warning " + warningCount + ":\n");
            warning.Append("\n");
        }

        var warningString = warning.ToString();
        // The fixed save path Constants.SAVES_FULLNAME is used only for a game export with no
        // warnings. Otherwise the given fileName is written.
        var message = "save file \"" + (isGame == false || warningCount > 0 ? fileName : Constants.SAVES_FULLNAME) + "\" to done";
        if (isGame==false|| warningCount > 0)
        {
        
            Tool.Serializer.SerializeToFile(gameData, fileName);
        }
        else
        {
            Tool.Serializer.SerializeToFile(gameData, Constants.SAVES_FULLNAME);
        }
        // Cameras stay off while the box is open. BtnOkCallback re-enters the current mode, which
        // calls that mode's camera switch again.
        MapEditorSceneCtrl.Instance.DisableCameras();
        MessageBox.Show(warningString + message, "Export", result => BtnOkCallback(), MessageBoxButtons.OK);
        Debug.LogWarning(message);
    }

    /// <summary>
    /// Rebuilds every country name label. For each country it finds border cells and splits them
    /// into parts with MapDrawerCountryName. For each part it gets a segment a to b from
    /// RefreshName and lays a label along that segment.
    /// </summary>
    public void RefreshNames()
    {
        if (_nameRefreshing) return;

        _nameRefreshing = true;

        for (var i = 0; i < _nameTransformList.Count; i++)
        {
            Game.Static.GameObjectPool.Push(_nameTransformList[i].gameObject);
        }

        _nameTransformList.Clear();

        // This instance is never shown. It only measures each name's preferredWidth and is
        // destroyed once all countries are done.
        var prefab = Resources.Load<GameObject>("Prefabs/LandscapeCountryName");
        var countryNameTransform = ((GameObject) Object.Instantiate(prefab)).transform;

        foreach (var keyValuePair in _countryCtrlsAndCells)
        {
            var id = keyValuePair.Key.CountryId;
            var cells = keyValuePair.Value;
            var countryName = Constants.GetCountryName(id);
            var countryNameText = countryNameTransform.GetComponent<Text>();
            countryNameText.text = countryName;
            // Width of the rendered name in UI units; a tenth of it is passed as the step width
            // for placing the label.
            var width = countryNameText.preferredWidth;

            var border = new List<GridPoint2>();

            for (var j = 0; j < cells.Count; j++)
            {
                var cell = cells[j];

                // Cells on the grid edge count as border without looking at neighbours. This also
                // keeps the index -1, +1 and column-count offsets below inside the array.
                if (cell.row == 0 || cell.row == GridPoint2.LastRowIndex ||
                    cell.column == 0 || cell.column == GridPoint2.LastColumnIndex)
                {
                    border.Add(cell);
                    continue;
                }
                var neighbourOnLeftOwner = default(LandscapeCountryCtrl);
                // Neighbours are read with row-major offsets: ±1 for left and right, ±column count
                // for up and down.
                var neighbourOnLeft = _mapCellArray[cell.index - 1];
                neighbourOnLeft.TryGetFirstLandscapeCtrl(out neighbourOnLeftOwner);

                var neighbourOnRightOwner = default(LandscapeCountryCtrl);
                var neighbourOnRight = _mapCellArray[cell.index + 1];
                neighbourOnRight.TryGetFirstLandscapeCtrl(out neighbourOnRightOwner);

                var neighbourOnUpOwner = default(LandscapeCountryCtrl);
                var neighbourOnUp = _mapCellArray[cell.index - GridPoint2.GridSize.column];
                neighbourOnUp.TryGetFirstLandscapeCtrl(out neighbourOnUpOwner);

                var neighbourOnDownOwner = default(LandscapeCountryCtrl);
                var neighbourOnDown = _mapCellArray[cell.index + GridPoint2.GridSize.column];
                neighbourOnDown.TryGetFirstLandscapeCtrl(out neighbourOnDownOwner);

                // Only a neighbour owned by a different country makes a border. Water or undefined
                // neighbours leave the owner null and do not count.
                if ((neighbourOnLeftOwner != null && neighbourOnLeftOwner.CountryId != id) ||
                    (neighbourOnRightOwner != null && neighbourOnRightOwner.CountryId != id) ||
                    (neighbourOnUpOwner != null && neighbourOnUpOwner.CountryId != id) ||
                    (neighbourOnDownOwner != null && neighbourOnDownOwner.CountryId != id))
                {
                    border.Add(cell);
                }
            }

            var candidates = new HashSet<GridPoint2>(cells);
            // Parts come back as pooled hash sets. Each one is pushed back to the pool right after
            // RefreshName reads it.
            var listOfPartHashset = MapDrawerCountryName.GetListOfPartHashset(border);

            for (var j = 0; j < listOfPartHashset.Count; j++)
            {
                var candidate = listOfPartHashset[j];

                // LandCellHashSet holds all of the country's cells, not just the current border
                // part.
                var info = new MapDrawerCountryName.Info
                {widthStep = width*0.1f, LandCellHashSet = candidates};

                MapDrawerCountryName.RefreshName(candidate, info);
                Game.Static.HashSetPool.Push(ref candidate);

                // RefreshName found no usable segment for this part, so no label is made for it.
                if (info.done == false) continue;

                // Orders the ends so the label always runs from the smaller column to the larger.
                if (info.a.column > info.b.column)
                {
                    var temp = info.a;
                    info.a = info.b;
                    info.b = temp;
                }

                // The midpoint of a and b. For example, a = (2,4) and b = (10,8) give diff (8,4)
                // and position (6,6).
                var diff = Tool.Convert.GetVector2(info.b) - Tool.Convert.GetVector2(info.a);
                var position = Tool.Convert.GetVector2(info.a) + diff*0.5f;

                var nameLabel = Game.Static.GameObjectPool.Pop(prefab, default(Vector3), default(Quaternion));
                var nameLabelTransform = nameLabel.transform;
                _nameTransformList.Add(nameLabelTransform);
                MapEditorSceneCtrl.Instance.CanvasWorldSpace.AddName(nameLabelTransform);

                nameLabel.name = nameLabel.GetComponent<Text>().text = countryName;
                // The maximum font size grows by 20 for each step RefreshName reported.
                nameLabel.GetComponent<UnityEngine.UI.Text>().resizeTextMaxSize = 20*info.stepCount;
                nameLabelTransform.position = new Vector3(position.x, position.y, 0);
                // LookRotation points the label's up along diff, and the extra 90° turn about z
                // lays its horizontal axis along the segment.
                nameLabelTransform.rotation = Quaternion.LookRotation(Vector3.forward, diff);
                nameLabelTransform.Rotate(Vector3.forward, 90);
                // Scale 0.1 undoes the ×10 in the rect width, so the label's world width equals
                // the a–b distance. A distance of 8 gives a rect width of 80, which is 8 world
                // units.
                nameLabelTransform.localScale = Vector3.one*0.1f;
                nameLabelTransform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                    diff.magnitude*10);
                nameLabelTransform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                    info.stepCount*20);
            }
        }

        // Labels created here stay in _nameTransformList until the next refresh.
        Destroy(countryNameTransform.gameObject);

        _nameRefreshing = false;
    }

    /// <summary>
    /// Exactly one mode flag is true after each Enable method. BtnOkCallback relies on this to
    /// re-enter the mode after export.
    /// </summary>
    public void EnableUndefined()
    {
        UndefinedEnabled = true;
        WaterEnabled = false;
        RockEnabled = false;
        CountryEnabled = false;

        // A null brush makes Paint turn cells undefined.
        SetTerritoryCtrl(null);
        MapEditorSceneCtrl.Instance.SwitchCameraPaint();
    }

    public void EnableWater()
    {
        UndefinedEnabled = false;
        WaterEnabled = true;
        RockEnabled = false;
        CountryEnabled = false;
        // The single shared water controller becomes the brush.
        SetTerritoryCtrl(_waterCtrl);
        MapEditorSceneCtrl.Instance.SwitchCameraPaint();
    }

    public void EnableCountry()
    {
        UndefinedEnabled = false;
        WaterEnabled = false;
        RockEnabled = false;
        CountryEnabled = true;
        // Reselects the country's controller as the brush, since water or undefined mode may have
        // replaced it.
        SetCountryId(_countryId);
        MapEditorSceneCtrl.Instance.SwitchCameraPaint();
    }

    public void EnableRock()
    {
        UndefinedEnabled = false;
        WaterEnabled = false;
        RockEnabled = true;
        CountryEnabled = false;
        // Rock mode leaves _territoryCtrl unchanged; rocks are moved through the rock methods, not
        // through Paint.
        MapEditorSceneCtrl.Instance.SwitchCameraRock();
    }

    /// <summary>
    /// Linear search over the country controllers. If no controller has cid, the brush stays as it
    /// was, but _countryId is still stored.
    /// </summary>
    public void SetCountryId(int cid)
    {
        _countryId = cid;
        foreach (var item in _countryCtrlsAndCells)
        {
            var countryCtrl = item.Key;
            if (countryCtrl.CountryId != cid) continue;
            SetTerritoryCtrl(countryCtrl);
            break;
        }
    }

    /// <summary>
    /// Paints a rectangle of cells centred on worldPos, with world x as column and y as row. The
    /// bounds are inclusive. For example, worldPos (5.3, 2.0) with cursor (2,2) gives columns
    /// floor(4.3)..floor(6.3) = 4..6 and rows 1..3, a 3×3 block.
    /// </summary>
    public void Paint(Vector2 worldPos)
    {
        var cursorRadius = MapEditorSceneCtrl.Instance.GuiEditor.Cursor;
        var left = Mathf.FloorToInt(worldPos.x - cursorRadius.x*0.5f);
        var right = Mathf.FloorToInt(worldPos.x + cursorRadius.x*0.5f);
        var down = Mathf.FloorToInt(worldPos.y - cursorRadius.y*0.5f);
        var up = Mathf.FloorToInt(worldPos.y + cursorRadius.y*0.5f);

        for (var x = left; x <= right; x++)
        {
            for (var y = down; y <= up; y++)
            {
                // InRange and Get take (row, column), so y comes first.
                if (!GridPoint2.InRange(y, x)) continue;

                var p = GridPoint2.Get(y, x);
                var pointInt = p.index;
                var cell = _mapCellArray[pointInt];

                // The existing owner is removed before the brush is added. This keeps at most one
                // country or water controller per cell, which GetMaterialArray depends on.
                LandscapeCountryCtrl countryCtrl;
                cell.TryGetFirstLandscapeCtrl(out countryCtrl);

                LandscapeWaterCtrl waterCtrl;
                cell.TryGetFirstLandscapeCtrl(out waterCtrl);

                if (countryCtrl != null)
                {
                    cell.RemoveLandscapeCtrl(countryCtrl);
                    _countryCtrlsAndCells[countryCtrl].Remove(p);
                }
                else if (waterCtrl != null)
                {
                    cell.RemoveLandscapeCtrl(waterCtrl);
                    _waterCells.Remove(p);
                }
                else if (_territoryCtrl != null)
                {
                    _undefinedCells.Remove(p);
                }

                // Clearing: the cell has lost any country or water owner. Rock controllers stay,
                // and the cell is listed as undefined once.
                if (_territoryCtrl == null)
                {
                    _planeRenderers[pointInt].materials = GetMaterialArray(cell);

                    if (!_undefinedCells.Contains(p))
                    {
                        _undefinedCells.Add(p);
                    }
                }
                else
                {
                    cell.AddLandscapeCtrl(_territoryCtrl);
                    _planeRenderers[pointInt].materials = GetMaterialArray(cell);
                    var landscapeCountry = _territoryCtrl as LandscapeCountryCtrl;

                    // Any brush that is not a country is treated as water and recorded in
                    // _waterCells.
                    if (landscapeCountry != null)
                    {
                        _countryCtrlsAndCells[landscapeCountry].Add(p);
                    }
                    else
                    {
                        _waterCells.Add(p);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives every undefined cell an owner. With no country owning cells, all become water, whether
    /// or not water exists. With a single country and no water, all go to that country. Otherwise
    /// each country with cells, plus water if present, grows into the undefined cells.
    /// </summary>
    public void ToFillEmptyCells()
    {
        if (IsEmptyCells() == false) return;

        var isWater = _waterCells.Count > 0;

        var ownerCount = 0;

        foreach (var pair in _countryCtrlsAndCells)
        {
            if (pair.Value.Count > 0) ownerCount++;
        }

        if ((isWater == false && ownerCount == 0) || (isWater && ownerCount == 0))
        {
            FillCells(_undefinedCells, _waterCtrl);
            // Copies the cells before Clear, since both steps use the same list.
            _waterCells.AddRange(_undefinedCells);
            _undefinedCells.Clear();
            return;
        }

        if (isWater == false && ownerCount == 1)
        {
            // The first country with cells is the only one, by the ownerCount check.
            foreach (var item in _countryCtrlsAndCells)
            {
                var countryCtrl = item.Key;
                var cells = item.Value;
                if (cells.Count == 0) continue;
                FillCells(_undefinedCells, countryCtrl);
                cells.AddRange(_undefinedCells);
                _undefinedCells.Clear();
                return;
            }
        }
        ToFillEmptyCellsInner(_undefinedCells);
        _undefinedCells.Clear();
    }

    /// <summary>
    /// True while any cell has neither country nor water.
    /// </summary>
    public bool IsEmptyCells()
    {
        return _undefinedCells.Count > 0;
    }

    /// <summary>
    /// Creates a rock from its config with no line data yet and puts its pivot at the grid centre.
    /// The int cast truncates, so a 31×40 grid gives pivot (15, 20).
    /// </summary>
    public void CreateRock(string rockId)
    {
        var config = Game.Static.ConfigDb.GetConfig<ConfigRock>(rockId);
        var data = new LandscapeRockData()
        {
            ConfigId = config.ConfigId,
            MapLineDataArray = new MapLineData[0]
        };

        var ctrl = new LandscapeRockEditorCtrl(config, data);
        ctrl.Init();
        var pivot = new Point2Int((int)(GridPoint2.GridSize.row * 0.5f), (int)(GridPoint2.GridSize.column * 0.5f));
        if (!GridPoint2.InRange(pivot.row, pivot.column))
        {
            LogUtils.Wtf(null);
        }

        ctrl.SetPivot(pivot);
        // Cells are registered and repainted before the controller joins _rockCtrls.
        InitRockCells(ctrl);
        _rockCtrls.Add(ctrl);
    }

    public LandscapeRockEditorCtrl[] GetRockCtrlArray()
    {
        return _rockCtrls.ToArray();
    }

    /// <summary>
    /// Finds the rock by its view reference; returns the first match or null.
    /// </summary>
    public LandscapeRockEditorCtrl GetRockCtrl(RectTransform rectTransform)
    {
        for (var i = 0; i < _rockCtrls.Count; i++)
        {
            if (_rockCtrls[i].View == rectTransform) return _rockCtrls[i];
        }

        return null;
    }

    public bool IsRock(RectTransform rectTransform)
    {
        for (var i = 0; i < _rockCtrls.Count; i++)
        {
            if (_rockCtrls[i].View == rectTransform) return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the rock's cells and repaints them while its cell positions are still available, then
    /// destroys the view and forgets the controller.
    /// </summary>
    public void DeleteRock(LandscapeRockEditorCtrl ctrl)
    {
        RemoveRockInfoAndRefreshMaterial(ctrl);
        ctrl.DestroyView();
        _rockCtrls.Remove(ctrl);
    }

    /// <summary>
    /// Moves a rock. An out-of-range pivot is clamped to the nearest edge cell. For example, (-3,
    /// 50) on a 30×40 grid becomes (0, 39).
    /// </summary>
    public void SetRockPivotAndCells(LandscapeRockEditorCtrl ctrl, Point2Int pivot)
    {
        var fixPivot = pivot;

        if (!GridPoint2.InRange(pivot.row, pivot.column))
        {
            var fixRow = Mathf.Clamp(pivot.row, 0, GridPoint2.GridSize.row - 1);
            var fixColumn = Mathf.Clamp(pivot.column, 0, GridPoint2.GridSize.column - 1);
            fixPivot = new Point2Int(fixRow, fixColumn);
        }

        // The old cells are removed and repainted first, so cells the rock leaves lose the rock
        // material. Adding afterwards paints the cells it now covers.
        RemoveRockInfoAndRefreshMaterial(ctrl);
        ctrl.SetPivot(fixPivot);
        ctrl.SetCells(ctrl.GetMapLineDataArray());
        AddRockInfoAndRefreshMaterial(ctrl);
    }

    /// <summary>
    /// Same remove-then-add sequence as a move, for when the rock's shape changes but its pivot
    /// does not.
    /// </summary>
    public void SetRockCells(LandscapeRockEditorCtrl ctrl)
    {
        RemoveRockInfoAndRefreshMaterial(ctrl);
        ctrl.SetCells(ctrl.GetMapLineDataArray());
        AddRockInfoAndRefreshMaterial(ctrl);
    }

    private void InitMapCells()
    {
        _mapCellArray = new MapCell[GridPoint2.GridLength];

        for (var i = 0; i < _mapCellArray.Length; i++)
        {
            // Each MapCell is given its own index, matching GridPoint2.index.
            _mapCellArray[i] = new MapCell(i);
        }
    }

    /// <summary>
    /// One controller per known country id, with an empty cell list. Restore and painting fill
    /// these lists; no other controllers are added later.
    /// </summary>
    private void InitCountryCtrls()
    {
        var countryIdArray = Constants.GetCountryIdArray();
        _countryCtrlsAndCells = new Dictionary<LandscapeCountryCtrl, List<GridPoint2>>();

        for (var i = 0; i < countryIdArray.Length; i++)
        {
            var data = new LandscapeCountryData()
            {
                CountryId = (byte)countryIdArray[i]
            };
            var ctrl = new LandscapeCountryCtrl(data);
            _countryCtrlsAndCells.Add(ctrl, new List<GridPoint2>());
        }
    }

    private void InitWaterCtrl()
    {
        var data = new LandscapeWaterData();
        _waterCtrl = new LandscapeWaterCtrl(data);
        _waterCells = new List<GridPoint2>();
    }

    /// <summary>
    /// Loads saved land data into the editor's own controllers. A saved country's cells join the
    /// existing controller with the same CountryId; the controller built from the data is only used
    /// to read cell positions. Water cells join the shared _waterCtrl, and rocks are collected for
    /// InitRock.
    /// </summary>
    private void ToRestoreLandscape(WorldData worldData, ref List<LandscapeRockData> rockDatas)
    {
        // No saved landscape leaves every cell undefined.
        if (worldData.LandscapeDataArray == null) return;

        foreach (var landscapeData in worldData.LandscapeDataArray)
        {
            var countryData = landscapeData as LandscapeCountryData;
            var waterData = landscapeData as LandscapeWaterData;
            var rockData = landscapeData as LandscapeRockData;

            var ctrl = default(LandscapeCtrl);
            var pivots = new GridPoint2[0];

            if (countryData != null)
            {
                var countryCtrl = new LandscapeCountryCtrl(countryData);
                pivots = countryCtrl.GetCellPositionArray();

                foreach (var item in _countryCtrlsAndCells)
                {
                    if (item.Key.CountryId != countryCtrl.CountryId) continue;
                    ctrl = item.Key;
                    item.Value.AddRange(pivots);
                    break;
                }
            }
            else if (waterData != null)
            {
                var waterCtrl = new LandscapeWaterCtrl(waterData);
                pivots = waterCtrl.GetCellPositionArray();
                ctrl = _waterCtrl;
                _waterCells.AddRange(pivots);
            }
            else if (rockData != null)
            {
                rockDatas.Add(rockData);
            }
            else
            {
                LogUtils.Wtf("unknown landspace data type = " + landscapeData.GetType());
            }

            // A country id with no editor controller leaves ctrl null, so its cells are not
            // assigned.
            if (ctrl == null) continue;

            for (var j = 0; j < pivots.Length; j++)
            {
                _mapCellArray[pivots[j].index].AddLandscapeCtrl(ctrl);
            }
        }
    }

    private void InitUndefinedCells()
    {
        for (var i = 0; i < _mapCellArray.Length; i++)
        {
            // Only country and water ownership decides whether a cell is undefined.
            if (_mapCellArray[i].GetLandscapeCtrlList<LandscapeWaterCtrl>().Count != 0) continue;
            if (_mapCellArray[i].GetLandscapeCtrlList<LandscapeCountryCtrl>().Count != 0) continue;

            _undefinedCells.Add(GridPoint2.Get(i));
        }
    }

    /// <summary>
    /// Creates one plane per cell under this transform and stores its renderer at the cell index.
    /// Materials are set right away from the current cell ownership.
    /// </summary>
    private void InitPlaneRenderers()
    {
        var parent = transform;
        _planeRenderers = new Renderer[GridPoint2.GridLength];

        var planePrefab = MapEditorSceneCtrl.Instance.PlanePrefab;

        for (var row = 0; row < GridPoint2.GridSize.row; row++)
            for (var column = 0; column < GridPoint2.GridSize.column; column++)
            {
                var point = GridPoint2.Get(row, column);
                // Column maps to x and row to y, matching Paint.
                var position = new Vector2(point.column, point.row) + _worldPosOffset;

                var plane = (GameObject) Instantiate(planePrefab, position, Quaternion.identity);
                plane.transform.parent = parent;

                var planeRenderer = plane.renderer;
                _planeRenderers[point.index] = planeRenderer;
                planeRenderer.materials = GetMaterialArray(_mapCellArray[point.index]);
            }
    }

    private void InitRock(IList<LandscapeRockData> datas)
    {
        for (var i = 0; i < datas.Count; i++)
        {
            InitRock(datas[i]);
        }
    }

    /// <summary>
    /// The rock's config is looked up by the saved ConfigId before building the controller.
    /// </summary>
    private void InitRock(LandscapeRockData data)
    {
        var config = Game.Static.ConfigDb.GetConfig<ConfigRock>(data.ConfigId);
        var ctrl = new LandscapeRockEditorCtrl(config, data);
        ctrl.Init();
        InitRockCells(ctrl);
        _rockCtrls.Add(ctrl);
    }

    /// <summary>
    /// The controller derives its cells from its own line data. Those cells then get the rock
    /// controller and new materials.
    /// </summary>
    private void InitRockCells(LandscapeRockEditorCtrl ctrl)
    {
        ctrl.SetCells(ctrl.GetMapLineDataArray());
        AddRockInfoAndRefreshMaterial(ctrl);
    }

    /// <summary>
    /// Builds a cell's materials. The base is undefined, a country tint, or water plus the water
    /// texture; a covering rock adds the rock material on top. For example, water under a rock
    /// gives [water, water texture, rock].
    /// </summary>
    private Material[] GetMaterialArray(MapCell cell)
    {
        var countryCtrl = default(LandscapeCountryCtrl);
        var waterCtrl = default(LandscapeWaterCtrl);
        var rockCtrl = default(LandscapeRockEditorCtrl);
        cell.TryGetFirstLandscapeCtrl(out countryCtrl);
        cell.TryGetFirstLandscapeCtrl(out waterCtrl);
        cell.TryGetFirstLandscapeCtrl(out rockCtrl);

        var list = new List<Material>();

        if (countryCtrl == null && waterCtrl == null)
        {
            list.Add(GetUndefinedMaterial());
        }
        else if (waterCtrl == null)
        {
            list.Add(GetCountryMaterial(countryCtrl.CountryId));
        }
        else if (countryCtrl == null)
        {
            list.Add(GetWaterMaterial());
            list.Add(GetWaterTextureMaterial());
        }
        else
        {
            LogUtils.Wtf(null);
        }

        if (rockCtrl != null) list.Add(GetRockMaterial());

        return list.ToArray();
    }

    /// <summary>
    /// Materials for the paint preview icon. Null or a type that is neither country nor water gives
    /// the undefined material; water gives the same two materials as a water cell.
    /// </summary>
    private Material[] GetCountryMaterial(LandscapeCtrl ctrl)
    {
        if (ctrl == null)
        {
            return new[] { GetUndefinedMaterial() };
        }
        var countryCtrl = ctrl as LandscapeCountryCtrl;
        var waterCtrl = ctrl as LandscapeWaterCtrl;

        if (countryCtrl == null && waterCtrl == null)
        {
            return new[] {GetUndefinedMaterial()};
        }
        if (waterCtrl == null)
        {
            return new[] {GetCountryMaterial(countryCtrl.CountryId)};
        }
        return new[] {GetWaterMaterial(), GetWaterTextureMaterial()};
    }

    private Material GetCountryMaterial(int cid)
    {
        return _countryMaterial[cid];
    }

    private Material GetWaterMaterial()
    {
        return _waterMaterial;
    }

    private Material GetWaterTextureMaterial()
    {
        return MapEditorSceneCtrl.Instance.WaterMaterial;
    }

    private Material GetUndefinedMaterial()
    {
        return _undefinedMaterial;
    }

    private Material GetRockMaterial()
    {
        return MapEditorSceneCtrl.Instance.RockMaterial;
    }

    /// <summary>
    /// Returns null when no water cells exist, so water takes no land id.
    /// </summary>
    private LandscapeWaterData GetLandscapeWaterDataForExport(ref byte nextLandId)
    {
        if (_waterCells.Count == 0)
        {
            return null;
        }
        var data = new LandscapeWaterData();
        // All water cells go into one water entry.
        data.MapLineDataArray = Tool.Country.GetMapLineDataArray(_waterCells);
        data.Id = nextLandId++;
        return data;
    }

    /// <summary>
    /// Builds one country entry per country with cells, in dictionary enumeration order, each
    /// taking the next land id.
    /// </summary>
    private List<LandscapeCountryData> GetLandscapeCountryDataForExport(ref byte nextLandId)
    {
        var dataList = new List<LandscapeCountryData>();

        foreach (var item in _countryCtrlsAndCells)
        {
            var countryCtrl = item.Key;
            var cellList = item.Value;

            if (cellList.Count == 0) continue;


                var data = new LandscapeCountryData();
                data.CountryId = countryCtrl.CountryId;
                data.Id = nextLandId++;

                var index = 0;

                // The country's coefficient array is read in consecutive slices, one per AI action
                // type, with lengths from the action manager. For example, counts 3 and 2 give
                // Attack indexes 0–2 and DeclareWar 3–4. Array.Copy throws if the array holds
                // fewer values than the counts add up to.
                var multiplierOffsets = Constants.GetCountryCoefArray(countryCtrl.CountryId);
                var count = Game.Static.AiActionManager.GetActionCount(AiActionType.Attack);
                data.MultiplierOffsetForAttack = Tool.Collection.Create1DArray<float>(count);
                System.Array.Copy(multiplierOffsets, index, data.MultiplierOffsetForAttack, 0, count);
                index += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar);
                data.MultiplierOffsetForDeclareWar = Tool.Collection.Create1DArray<float>(count);
                System.Array.Copy(multiplierOffsets, index, data.MultiplierOffsetForDeclareWar, 0, count);
                index += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers);
                data.MultiplierOffsetForF2S = Tool.Collection.Create1DArray<float>(count);
                System.Array.Copy(multiplierOffsets, index, data.MultiplierOffsetForF2S, 0, count);
                index += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.AttackFort);
                data.MultiplierOffsetForAttackFort = Tool.Collection.Create1DArray<float>(count);
                System.Array.Copy(multiplierOffsets, index, data.MultiplierOffsetForAttackFort, 0, count);
                index += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.BuildUpgradeFort);
                data.MultiplierOffsetForBuildUpgradeFort = Tool.Collection.Create1DArray<float>(count);
                System.Array.Copy(multiplierOffsets, index, data.MultiplierOffsetForBuildUpgradeFort, 0, count);

                // Maximum population depends on grid size and the country's cell count. Starting
                // soldiers and food do not depend on land size.
                var coef = BalanceCalculator.Board.Get_Coef_Land_To_Pop(GridPoint2.GridSize.row, GridPoint2.GridSize.column);
                var landCount = cellList.Count;
                var maxFarmers = BalanceCalculator.Country.Get_Cs_Population_Max(landCount, coef);
                data.SoldierCount = BalanceCalculator.Country.GetStartSoldiers();
                data.FarmerFreeCount = BalanceCalculator.Country.GetStartFarmers(maxFarmers);
                data.Food = BalanceCalculator.Country.GetStartFood();
                data.MapLineDataArray = Tool.Country.GetMapLineDataArray(cellList);
                dataList.Add(data);
            
        }
        return dataList;
    }

    /// <summary>
    /// Re-enters the active mode after the export box closes. Rock is checked first, then country,
    /// then water, with undefined as the fallback.
    /// </summary>
    private void BtnOkCallback()
    {
        if (RockEnabled)
        {
            EnableRock();
        }
        else if (CountryEnabled)
        {
            EnableCountry();
        }
        else if (WaterEnabled)
        {
            EnableWater();
        }
        else
        {
            EnableUndefined();
        }
    }

    /// <summary>
    /// True when the country cells do not form one 4-connected region, taking every country's cells
    /// together. Cells of different countries count as connected. Water or undefined cells separate
    /// regions.
    /// </summary>
    private bool IsIsolatedIsland(IList<LandscapeCountryData> dataList)
    {
        var gridPoint2Set = new HashSet<GridPoint2> {};

        for (var i = 0; i < dataList.Count; i++)
        {
            gridPoint2Set.UnionWith(Tool.Country.GetGridPoint2List(dataList[i].MapLineDataArray));
        }

        var stack = new List<GridPoint2>(gridPoint2Set.Count*4);

        // Tries random grid points until one is a country cell. Callers pass at least one country
        // with cells, so the set is not empty.
        while (true)
        {
            var pivot = GridPoint2.GetRandom();

            if (gridPoint2Set.Remove(pivot) == false) continue;

            // Queues the start cell's 4-neighbours for visiting.
            GridPoint2.Fill4NeighbourPoint(pivot, gridPoint2Set, stack);
            break;
        }

        var index = 0;

        while (index < stack.Count)
        {
            // Swaps a random pending entry to the front before taking it. The visiting order is
            // random, but the list never shrinks, and the final result depends only on
            // connectivity.
            var rangeIndex = Random.Range(index, stack.Count);
            var pivot = stack[rangeIndex];
            stack[rangeIndex] = stack[index];
            stack[index] = pivot;
            index++;
            // Entries already visited or not country cells are skipped.
            if (gridPoint2Set.Remove(pivot) == false) continue;
            GridPoint2.Fill4NeighbourPoint(pivot, gridPoint2Set, stack);
        }

        // Any country cell the fill did not reach lies in a separate region.
        if (gridPoint2Set.Count > 0)
        {
            return true;
        }
        return false;
    }

    private void RemoveRockInfoAndRefreshMaterial(LandscapeRockEditorCtrl ctrl)
    {
        RemoveRockInfo(ctrl);
        // Repaints the cells the rock still lists, after its controller is removed from them.
        RefreshMaterial(ctrl);
    }

    private void AddRockInfoAndRefreshMaterial(LandscapeRockEditorCtrl ctrl)
    {
        AddRockInfo(ctrl);
        RefreshMaterial(ctrl);
    }

    private void RemoveRockInfo(LandscapeRockEditorCtrl ctrl)
    {
        var cells = ctrl.GetCellPositionArray();

        for (var i = 0; i < cells.Length; i++)
        {
            _mapCellArray[cells[i].index].RemoveLandscapeCtrl(ctrl);
        }
    }

    private void AddRockInfo(LandscapeRockEditorCtrl ctrl)
    {
        var cells = ctrl.GetCellPositionArray();
        for (var i = 0; i < cells.Length; i++)
        {
            _mapCellArray[cells[i].index].AddLandscapeCtrl(ctrl);
        }
    }

    /// <summary>
    /// Repaints only the cells the rock currently lists. Callers run it after both removal and
    /// addition so old and new positions are both repainted.
    /// </summary>
    private void RefreshMaterial(LandscapeRockEditorCtrl ctrl)
    {
        var cells = ctrl.GetCellPositionArray();

        for (var i = 0; i < cells.Length; i++)
        {
            var index = cells[i].index;
            var planeRenderer = _planeRenderers[index];
            var cell = _mapCellArray[index];
            planeRenderer.materials = GetMaterialArray(cell);
        }
    }

    /// <summary>
    /// Also sets the paint preview icon to the brush's materials.
    /// </summary>
    private void SetTerritoryCtrl(LandscapeCtrl ctrl)
    {
        _territoryCtrl = ctrl;
        MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.materials = GetCountryMaterial(ctrl);
    }

    /// <summary>
    /// Assigns every listed cell to one controller and repaints it. It does not touch the owner
    /// lists; callers add the cells themselves.
    /// </summary>
    private void FillCells(IList<GridPoint2> cells, LandscapeCtrl ctrl)
    {
        for (var i = 0; i < cells.Count; i++)
        {
            var cell = _mapCellArray[cells[i].index];
            cell.AddLandscapeCtrl(ctrl);
            _planeRenderers[cells[i].index].materials = GetMaterialArray(cell);
        }
    }

    /// <summary>
    /// Fills in rounds. Each remaining cell next to an owned cell is given one of those owners at
    /// random. Assignments are applied only after the round, so newly filled cells seed the next
    /// round, not the current one.
    /// </summary>
    private void FillCells(IList<GridPoint2> cells)
    {
        var pointListByLandCtrl = new Dictionary<LandscapeCtrl, List<GridPoint2>>();

        while (cells.Count > 0)
        {
            for (var i = 0; i < cells.Count; i++)
            {
                var pivot = cells[i];
                var closestNeighbourCtrl = FindClosestNeighbour(pivot);
                if (closestNeighbourCtrl == null) continue;

                GiveCellToCountry(pivot, closestNeighbourCtrl, pointListByLandCtrl);
            }

            foreach (var item in pointListByLandCtrl)
            {
                var landCtrl = item.Key;
                var pointList = item.Value;
                if (pointList.Count == 0) continue;

                for (var j = 0; j < pointList.Count; j++)
                {
                    var point = pointList[j];
                    var cell = _mapCellArray[point.index];
                    cell.AddLandscapeCtrl(landCtrl);
                    _planeRenderers[point.index].materials = GetMaterialArray(cell);

                    var country = landCtrl as LandscapeCountryCtrl;

                    if (country != null)
                    {
                        _countryCtrlsAndCells[country].Add(point);
                    }
                    else
                    {
                        _waterCells.Add(point);
                    }

                    // Filled cells leave the input list, which ends the loop once it is empty.
                    cells.Remove(point);
                }

                pointList.Clear();
            }
        }
    }

    /// <summary>
    /// Groups a cell under its chosen owner, creating the owner's list on first use.
    /// </summary>
    private void GiveCellToCountry(GridPoint2 pivot, LandscapeCtrl ctrl,
        IDictionary<LandscapeCtrl, List<GridPoint2>> pointListByLandCtrl)
    {
        List<GridPoint2> pointList;
        if (pointListByLandCtrl.TryGetValue(ctrl, out pointList) == false)
        {
            pointList = new List<GridPoint2>();
            pointListByLandCtrl.Add(ctrl, pointList);
        }

        pointList.Add(pivot);
    }

    /// <summary>
    /// Picks a random owner among the 4-neighbours; each neighbour votes once, and a country is
    /// counted before water. For example, three cells of country A and one water cell give A a 3 in
    /// 4 chance. Returns null when no neighbour is owned.
    /// </summary>
    private LandscapeCtrl FindClosestNeighbour(GridPoint2 pivot)
    {
        var neighbourList = new List<GridPoint2>(4);
        var ctrlList = new List<LandscapeCtrl>(4);
        GridPoint2.Fill4NeighbourPoint(pivot, neighbourList);

        for (var i = 0; i < neighbourList.Count; i++)
        {
            var neighbour = neighbourList[i];
            var cell = _mapCellArray[neighbour.index];
            LandscapeCountryCtrl country;
            cell.TryGetFirstLandscapeCtrl(out country);
            LandscapeWaterCtrl water;
            cell.TryGetFirstLandscapeCtrl(out water);

            if (country != null)
            {
                ctrlList.Add(country);
                continue;
            }

            if (water != null)
            {
                ctrlList.Add(water);
            }
        }

        return ctrlList.Count == 0 ? null : ctrlList[Random.Range(0, ctrlList.Count)];
    }

    /// <summary>
    /// Grows every owner into the undefined cells at the same pace. Each owner with cells, plus
    /// water if any, has a frontier seeded from around its cells. Each round, every owner claims at
    /// most one unclaimed cell from a random frontier position and adds that cell's neighbours to
    /// its frontier. Boundaries therefore tend to fall between starting regions.
    /// </summary>
    private void ToFillEmptyCellsInner(IEnumerable<GridPoint2> undefinedCells)
    {
        var gridPoint2Set = new HashSet<GridPoint2>(undefinedCells);//no duplicate

        var ownerCount = 0;

        foreach (var pair in _countryCtrlsAndCells)
        {
            if (pair.Value.Count > 0) ownerCount++;
        }

        // Water counts as one owner, taking the last slot.
        var waterCount = _waterCells.Count == 0 ? 0 : 1;
        var ownerCountIncludeWater = ownerCount + waterCount;

        var stackList = new List<GridPoint2>[ownerCountIncludeWater];
        var cellList = new List<GridPoint2>[ownerCountIncludeWater];

        var index = 0;

        foreach (var pair in _countryCtrlsAndCells)
        {
            if (pair.Value.Count == 0) continue;

            cellList[index] = new List<GridPoint2>();
            cellList[index].AddRange(pair.Value);
            index++;
        }

        // The extra slot exists only when water has cells.
        if (ownerCount < cellList.Length)
        {
            cellList[index] = new List<GridPoint2>();
            cellList[index].AddRange(_waterCells);
        }

        for (var i = 0; i < ownerCountIncludeWater; i++)
        {
            stackList[i] = new List<GridPoint2>();

            for (var j = 0; j < cellList[i].Count; j++)
            {
                GridPoint2.Fill4NeighbourPoint(cellList[i][j], gridPoint2Set, stackList[i]);
            }
        }

        // Runs until every undefined cell has been claimed.
        while (gridPoint2Set.Count > 0)
        {
            for (var i = 0; i < stackList.Length; i++)
            {
                var stack = stackList[i];

                while (stack.Count > 0)
                {
                    var randomIndex = Random.Range(0, stack.Count);
                    var pivot = stack[randomIndex];

                    stack.RemoveAt(randomIndex);

                    // Entries already claimed by any owner are dropped without using up this
                    // owner's turn.
                    if (gridPoint2Set.Remove(pivot) == false) continue;

                    cellList[i].Add(pivot);
                    GridPoint2.Fill4NeighbourPoint(pivot, gridPoint2Set, stack);
                    break;
                }
            }
        }

        // Walks the dictionary in the same order and with the same skip as the seeding loop, so
        // cellList[index] still belongs to the same country.
        index = 0;
        foreach (var pair in _countryCtrlsAndCells)
        {
            if (pair.Value.Count == 0) continue;
            for (var j = 0; j < cellList[index].Count; j++)
            {
                var pivot = cellList[index][j];
                var cell = _mapCellArray[pivot.index];
                var ctrl = default(LandscapeCountryCtrl);
                cell.TryGetFirstLandscapeCtrl(out ctrl);

                // cellList also holds the owner's original cells, which already have the
                // controller; only newly claimed cells are assigned.
                if (ctrl != null)
                {
                    continue;
                }

                cell.AddLandscapeCtrl(pair.Key);
                _planeRenderers[pivot.index].materials = GetMaterialArray(cell);
                pair.Value.Add(pivot);
            }
            index++;
        }

        // The water slot, when present, comes after all countries.
        if (ownerCount < cellList.Length)
        {
            for (var j = 0; j < cellList[index].Count; j++)
            {
                var pivot = cellList[index][j];
                var cell = _mapCellArray[pivot.index];
                var ctrl = default(LandscapeWaterCtrl);
                cell.TryGetFirstLandscapeCtrl(out ctrl);

                if (ctrl != null)
                {
                    continue;
                }

                cell.AddLandscapeCtrl(_waterCtrl);
                _planeRenderers[pivot.index].materials = GetMaterialArray(cell);
                _waterCells.Add(pivot);
            }
        }
    }
}
