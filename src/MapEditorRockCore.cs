/*
 * Edits the cell footprint of a rock config. Init sizes the static GridPoint2 grid from the rock's
 * pixel size divided by PixelsPerUnit, stores one byte per cell and creates one scaled plane per
 * cell whose material shows that byte. Paint stamps the current brush id over the cursor's
 * rectangle, and SetGrid rebuilds the grid and planes at a new scale. Export turns the marked
 * cells back into centre-relative coordinates and writes the config into ConfigDb. The brush state
 * (_territoryId and its material array) is set through SetTerritoryId, which also recolours the
 * paint camera's preview icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapEditorRockCore : MonoBehaviour
{
	private ConfigRock _data;
	// plane renderer 行, 列
    private Renderer[] _planeRenderers;
    /// <summary>
    /// One byte per grid cell, indexed by GridPoint2 index: ROCK_ID for rock, 55 for an empty cell.
    /// After Init or SetGrid its length equals GridPoint2.GridLength.
    /// </summary>
    private byte[] _mapCore;
    // 绘制地图时显示的贴图
    private Material _rockMaterial;
    private Material _undefinedMaterial;
    private Transform _cachedTransform;
    /// <summary>
    /// Id that Paint writes; it is ROCK_ID or 55, chosen through EnableRock or EnableEraser.
    /// </summary>
    private byte _territoryId;
    /// <summary>
    /// Material array matching _territoryId, assigned to each plane that Paint changes.
    /// </summary>
    private Material[] _territoryMaterialArray;
    // 地图的物理(世界)坐标从(0.5f, 0.5f)开始
    private readonly Vector2 _worldPosOffset = new Vector2(0.5f, 0.5f);
    private const byte ROCK_ID = 1;
	
	private void Awake()
	{
		Material landMaterial = MapEditorSceneCtrl.Instance.LandMaterial;
		// Both are new copies of the scene's land material, so tinting them leaves the shared
		// LandMaterial unchanged.
		this._rockMaterial = new Material(landMaterial) { color = Constants.ROCK_COLOR };
		this._undefinedMaterial = new Material(landMaterial) { color = Constants.UNDEFINED_COLOR };
		this._cachedTransform = this.transform;
	}

    private void Start()
    {
		// The default brush is rock. This runs after Init, and SetTerritoryId reads CameraPaint,
		// which the scene controller attaches after Init returns.
		this.EnableRock();
    }
	
	public void Init(ConfigRock configRock)
	{
        this._data = configRock;
		// Grid size in units is the pixel size divided by PixelsPerUnit, rounded up: a 100 x 60
		// pixel rock at 8 gives 13 x 8 cells.
		Point2Int mapSize = new Point2Int(Mathf.CeilToInt((float)this._data.RockSize.row / this._data.PixelsPerUnit), Mathf.CeilToInt((float)this._data.RockSize.column / this._data.PixelsPerUnit));
		// Sets the static grid that GridPoint2.Get, InRange and GridLength use below.
		GridPoint2.InitGrid(mapSize.row, mapSize.column);
		this._mapCore = new byte[GridPoint2.GridLength];
		// Every cell starts as 55 (empty) before the saved cells are marked.
		this.ClearMapCore();
		// Saved cells are relative to the grid centre. With 13 rows the offset is (int)6.5 = 6, so
		// a stored row 0 lands on grid row 6; Export subtracts the same offset.
		Point2Int worldMapOffset = new Point2Int((int)(GridPoint2.GridSize.row * 0.5f), (int)(GridPoint2.GridSize.column * 0.5f));
		for (int cellIndex = 0; cellIndex < this._data.Cells.Length; cellIndex++)
		{
			Point2Int cell = new Point2Int(
                this._data.Cells[cellIndex].row + worldMapOffset.row,
                this._data.Cells[cellIndex].column + worldMapOffset.column);
			if (GridPoint2.InRange(cell.row, cell.column))
			{
				this._mapCore[GridPoint2.Get(cell.row, cell.column).index] = ROCK_ID;
			}
			else
			{
				// A cell that falls outside the grid after the offset is logged and not placed.
				LogUtils.Wtf(cell);
			}
		}
		// Planes are built after _mapCore is filled, so each one starts with the right material.
		this.CreatePlaneRenderers(mapSize);
    }

    // 绘制格子大小(1单位长度可定义为多宽多高的地图块), 1-255
    public byte GetPixelsPerUnit()
    {
        return this._data.PixelsPerUnit;
    }

    public float GetDefenseCoef()
    {
        return this._data.DefenseCoef;
    }

    public void SetDefenseCoef(float value)
    {
        this._data.DefenseCoef = value;
    }

    public void SetGrid(byte width)
    {
        // Same scale: nothing to rebuild.
        if (width == this._data.PixelsPerUnit)
        {
            return;
        }
        // The old planes are destroyed before CreatePlaneRenderers replaces _planeRenderers.
        for (int i = 0; i < this._planeRenderers.Length; i++)
        {
            Object.Destroy(this._planeRenderers[i].gameObject);
        }
        this._data.PixelsPerUnit = width;
        Point2Int mapSize = new Point2Int(
            Mathf.CeilToInt(this._data.RockSize.row / (float)this._data.PixelsPerUnit),
            Mathf.CeilToInt(this._data.RockSize.column / (float)this._data.PixelsPerUnit));
        // The static grid is cleared and recreated at the new size, and _mapCore is reset to all
        // 55, so no cell stays marked after a scale change.
        GridPoint2.Clear();
        GridPoint2.InitGrid(mapSize.row, mapSize.column);
        this._mapCore = new byte[GridPoint2.GridLength];
        this.ClearMapCore();
        this.CreatePlaneRenderers(mapSize);
    }

    // 绘制地图
    public void Paint(Vector2 worldPos)
    {
		// 扩展的地图块大小
        Vector2 icon = MapEditorSceneCtrl.Instance.GuiEditorRock.Cursor;
        // 首尾行, 首尾列
        int colStart = Mathf.FloorToInt((worldPos.x - icon.x * 0.5f) / this._data.PixelsPerUnit);
        // Each bound is a cursor edge divided by the cell width and floored. At x = 10 with a 4
        // wide cursor and PixelsPerUnit 2, columns run from 4 to 6 inclusive.
        int colEnd = Mathf.FloorToInt((worldPos.x + icon.x * 0.5f) / this._data.PixelsPerUnit);
        int rowStart = Mathf.FloorToInt((worldPos.y - icon.y * 0.5f) / this._data.PixelsPerUnit);
        int rowEnd = Mathf.FloorToInt((worldPos.y + icon.y * 0.5f) / this._data.PixelsPerUnit);
        for (int col = colStart; col <= colEnd; col++)
        {
            for (int row = rowStart; row <= rowEnd; row++)
            {
                // Any part of the cursor that lies outside the grid is skipped.
                if (GridPoint2.InRange(row, col))
                {
                    GridPoint2 gridPoint = GridPoint2.Get(row, col);
                    // Only cells whose id changes get a new material.
                    if (this._mapCore[gridPoint.index] != this._territoryId)
                    {
                        this._mapCore[gridPoint.index] = this._territoryId;
                        this._planeRenderers[gridPoint.index].materials = this._territoryMaterialArray;
                    }
                }
            }
        }
    }
	
	// 绘制地面
	public void EnableRock()
	{
		this.SetTerritoryId(ROCK_ID);
	}
	
	// 橡皮擦
	public void EnableEraser()
	{
		// The eraser paints cells back to 55, the empty id.
		this.SetTerritoryId(55);
	}
	
	/// <summary>
	/// Writes the painted shape into the rock config and stores the config in ConfigDb under its
	/// ConfigId.
	/// </summary>
	public void Export()
	{
		// This is the same centre offset as in Init, subtracted here: in a 13 x 13 grid, a cell at
		// grid (6, 6) exports as (0, 0).
		Point2Int worldMapOffset = new Point2Int((int)(GridPoint2.GridSize.row * 0.5f), (int)(GridPoint2.GridSize.column * 0.5f));
        List<Point2Int> cells = new List<Point2Int>();
		for (int i = 0; i < GridPoint2.GridLength; i++)
        {
			GridPoint2 gridPoint = GridPoint2.Get(i);
            byte tid = this._mapCore[i];
            // Only cells not marked 55 are exported.
            if (tid != 55)
            {
                cells.Add(new Point2Int(gridPoint.row - worldMapOffset.row, gridPoint.column - worldMapOffset.column));
            }
        }
        this._data.Cells = cells.ToArray();
		System.Type configType = typeof(ConfigRock);
		var db = ConfigDb.Deserialize();
		// Removes the existing entry with this ConfigId whose type is ConfigRock or is related to
		// it by Tool.Assembly.IsSubclass. The loop stops right after Remove, so it does not go on
		// enumerating a modified collection.
		foreach (var deserializableConfigData in db)
		{
			System.Type dataType = deserializableConfigData.Value.GetType();
			if (dataType == configType ||
				Tool.Assembly.IsSubclass(configType, dataType))
			{
				if (deserializableConfigData.Value.ConfigId == this._data.ConfigId)
				{
					db.Remove(deserializableConfigData.Key);
					break;
				}
			}
		}
		// The current config is then added and the database saved. The in-memory
		// Game.Static.ConfigDb is refreshed so that LoadRockConfig sees the new data.
		db.Add(this._data.ConfigId, this._data);
		ConfigDb.Serialize(db);
		// 更新db
		Game.Static.ConfigDb.UpdateConfigs();
		Debug.LogWarning("Done " + configType);
	}

    /// <summary>
    /// Maps a brush id to a plane material: 55 to the undefined colour and ROCK_ID to the rock
    /// colour. Any other id logs a warning and yields null.
    /// </summary>
    private Material[] GetTerritoryMaterialArray(byte tid)
    {
        if (tid == 55)
        {
            return new Material[] { this._undefinedMaterial };
        }
		
		if (tid == ROCK_ID)
		{
			return new Material[] { this._rockMaterial };
		}
		
		LogUtils.LogWarning("WTF??? " + tid);
        return null;
    }

    private Vector2 GetWorldPosition(GridPoint2 mapPoint)
    {
        // Places a cell at its centre: column 3 with PixelsPerUnit 2 gives x = 3*2 + 0.5*2 = 7.
        // Column maps to x and row to y, as in Paint.
        return new Vector2(mapPoint.column, mapPoint.row) * this._data.PixelsPerUnit + this._worldPosOffset * this._data.PixelsPerUnit;
    }

    private void CreatePlaneRenderers(Point2Int mapSize)
    {
        // 创建地图块renderer在站在mapview的cached变量, 也就是使用的内存
        this._planeRenderers = new Renderer[GridPoint2.GridLength];
        GameObject planePrefab = MapEditorSceneCtrl.Instance.PlanePrefab;
        // Planes are stored by GridPoint2 index, so Paint reaches a cell's renderer with the same
        // index it uses for _mapCore.
        for (int i = 0; i < mapSize.row; i++)
        {
            for (int j = 0; j < mapSize.column; j++)
            {
                GridPoint2 gridPoint = GridPoint2.Get(i, j);
                GameObject planeObject = (GameObject)Object.Instantiate(planePrefab, GetWorldPosition(gridPoint), Quaternion.identity);
                planeObject.transform.parent = this._cachedTransform;
                // Each plane is 0.1 smaller than the cell spacing, which leaves a thin gap between
                // neighbours.
                planeObject.transform.localScale = new Vector3(this._data.PixelsPerUnit - 0.1f, this._data.PixelsPerUnit - 0.1f, 1);
                Renderer planeRenderer = planeObject.renderer;
                this._planeRenderers[gridPoint.index] = planeRenderer;
                planeRenderer.materials = this.GetTerritoryMaterialArray(this._mapCore[gridPoint.index]);
            }
        }
    }

    // 刷子
    private void SetTerritoryId(byte tid)
    {
        // Both fields change together, since Paint writes the id and its material array as a pair.
        this._territoryId = tid;
        this._territoryMaterialArray = this.GetTerritoryMaterialArray(tid);
        // 更新预览层颜色
        MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.materials = this._territoryMaterialArray;
    }

    /// <summary>
    /// Fills _mapCore with 55, the empty id that the eraser writes and Export skips.
    /// </summary>
    private void ClearMapCore()
    {
        for (int i = 0; i < this._mapCore.Length; i++)
        {
            this._mapCore[i] = 55;
        }
    }
}
