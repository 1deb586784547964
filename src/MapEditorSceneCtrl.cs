/*
 * Central controller of the map editor scene, reached through the static Instance set in Awake. It
 * builds the GUI components on one object with only the main menu enabled. It then opens either a
 * map (CreateMap or LoadMap, which create a MapEditorMapCore, a canvas and both cameras) or a rock
 * (LoadRock, which creates a MapEditorRockCore, a canvas and the paint camera). Shared calls such
 * as Paint and IsMouseOverGui go to whichever core exists, checking MapCore first. CloseMap tears
 * everything down and clears the static GridPoint2 grid so that the next load can size it again.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class MapEditorSceneCtrl : MonoBehaviour
{
	public static MapEditorSceneCtrl Instance { get; private set; }
	public CanvasWorldSpace CanvasWorldSpace { get; private set; }
	
	public GameObject PlanePrefab;
	public Material LandMaterial;
	public Material WaterMaterial;
	public Material RockMaterial;
	public Material FortMasterial;
    public MapEditorCamera CameraPaint;
    public MapEditorCameraSelectAndMove CameraRock;
	public MapEditorGuiMainMenu GuiMainMenu;
	public MapEditorGuiEditor GuiEditor;
	public MapEditorGuiEditorRock GuiEditorRock;
	
	public MapEditorMapCore MapCore;
	public MapEditorRockCore RockCore;
	
	public Text GridPosRow;
	public Text GridPosColumn;
	
	public Texture2D DirectoryImage;
	public Texture2D FileImage;
	public GUISkin Skin;
	
	private string _fileName;
	private string _filePath;
	
	private void Awake()
	{
		// Instance is assigned first, so components created afterwards can reach this controller.
		MapEditorSceneCtrl.Instance = this;
		Game.SetEditorMode();
		// All three GUI components live on one object, and only the main menu starts enabled.
		GameObject guiObject = Tool.Builder.CreateGameObject("Gui");
		this.GuiMainMenu = guiObject.AddComponent<MapEditorGuiMainMenu>();
		this.GuiEditor = guiObject.AddComponent<MapEditorGuiEditor>();
		this.GuiEditor.enabled = false;
		this.GuiEditorRock = guiObject.AddComponent<MapEditorGuiEditorRock>();
		this.GuiEditorRock.enabled = false;
	}
    #region InteractWithGUI

    public void CreateMap(Point2Int size, string fileName)
	{
		this._fileName = fileName;
		// A new map is an empty WorldData with the requested size, loaded the same way as a saved
		// one.
		WorldData worldData = new WorldData();
		worldData.MapSize = size;
		this.LoadMap(worldData);
	}
	
	public void LoadSavedMap()
	{
		this.LoadMap(Constants.SAVES_FULLNAME);
	}
	
	public void LoadMap(string fileName)
	{
		this._fileName = fileName;
		// Reads the whole GameData file but uses only its WorldData.
		GameData gameData = Tool.Serializer.DeserializeFromFile<GameData>(_fileName);
		this.LoadMap(gameData.WorldData);
	}
	
	public void CloseMap()
	{
		this.GuiMainMenu.RefreshLevelFiles();
		this.GuiMainMenu.enabled = true;
		this.GuiEditor.enabled = false;
		this.GuiEditorRock.enabled = false;
		this.CameraPaint.DestroyPreviewIcon();
		// The cameras are components on the main camera, so only the components are destroyed, not
		// the camera object.
		Object.Destroy(this.CameraPaint);
		Object.Destroy(this.CameraRock);
		if (this.MapCore != null)
		{
			Object.Destroy(this.MapCore.gameObject);
			this.MapCore = null;
		}
		if (this.RockCore != null)
		{
			Object.Destroy(this.RockCore.gameObject);
			this.RockCore = null;
		}
		this.CanvasWorldSpace.DestroySystem();
		// Resets the static grid that the cores and DisplayMousePos share.
		GridPoint2.Clear();
		this.GridPosColumn.text = this.GridPosRow.text = string.Empty;
	}
	
	public void ExportMap()
	{
		// ExportMap and ExportMapInGame differ only in the flag passed to MapCore.Export.
		this.MapCore.Export(this._fileName, false);
	}
	
	public void ExportMapInGame()
	{
		this.MapCore.Export(this._fileName, true);
	}
	
	// load rock
	public void LoadRock(string rockTextureName)
	{
        if (string.IsNullOrEmpty(rockTextureName))
        {
            LogUtils.Wtf(null);
        }
		// The sprite is loaded from Resources under Textures/ by name.
		Sprite rockTexture = Resources.Load<Sprite>("Textures/" + rockTextureName);
        if (rockTexture == null)
        {
            LogUtils.Wtf(rockTextureName);
        }
		// The config id is the texture name itself, so each rock texture maps to one config id.
		string configId = this.GetConfigId(rockTextureName);
		ConfigRock configRock = this.LoadRockConfig(configId);
		if (configRock == null)
		{
			// For a new rock, the size comes from the sprite rect, with height as rows and width
			// as columns; it starts at one pixel per unit with no cells.
			configRock = new ConfigRock()
			{
				RockSize = new Point2Int(Mathf.CeilToInt(rockTexture.rect.height), Mathf.CeilToInt(rockTexture.rect.width)),
				PixelsPerUnit = 1,
				Cells = new Point2Int[0],
				ImageName = rockTextureName
			};
			// ConfigId is a public readonly field on Config, so it is set by reflection. The id
			// string is converted to the field's type, and any failure is logged.
			List<FieldInfo> configFields = Tool.Assembly.GetAllPublicReadonlyFieldList(typeof(Config));
			for (int i = 0; i < configFields.Count; i++)
			{
				FieldInfo configField = configFields[i];
				string configFieldName = configField.Name;
				if (configFieldName == "ConfigId")
				{
					try { configFields[i].SetValue(configRock, Tool.Convert.GetValue(configId, configField.FieldType.Name)); }
					catch (System.Exception ex) { LogUtils.Wtf(configFieldName + " " + configId + " " + ex); }
					break;
				}
			}
		}
		// The sprite is passed on as the background image shown behind the grid.
		this.LoadRock(configRock, rockTexture);
	}
	
	public void ExportRock()
	{
		this.RockCore.Export();
	}
	
	// 通用划分区域接口
	public void Paint(Vector2 worldPos)
	{
		// MapCore is checked first. With neither core loaded, the call is logged and ignored.
		if (this.MapCore != null)
		{
			this.MapCore.Paint(worldPos);
		}
		else if (this.RockCore != null)
		{
			this.RockCore.Paint(worldPos);
		}
		else
        {
            LogUtils.Wtf(null);
        }
	}
	
	public bool IsMouseOverGui()
	{
		// Asks the GUI that belongs to the open core. With no core open, it logs and returns
		// false.
		if (this.MapCore != null)
		{
			return this.GuiEditor.IsMouseOverGui;
		}
		else if (this.RockCore != null)
		{
			return this.GuiEditorRock.IsMouseOverGui;
		}
		
        LogUtils.Wtf(null);
		return false;
    }
    #endregion

    #region InteractWithEditorCtrl

    // 调试地图的枢纽接口
    public bool IsSelectedRock()
    {
        // Forwards to GuiEditor, which holds the current rock selection in map mode.
        return this.GuiEditor.IsSelectedRock;
    }

    public LandscapeRockEditorCtrl GetSelectedRockCtrl()
    {
        return this.GuiEditor.SelectedRockCtrl;
    }
    #endregion

    #region Cameras

    /// <summary>
    /// Switching enables the new camera before disabling the old one, and the paint preview icon
    /// follows the paint camera's state.
    /// </summary>
    public void SwitchCameraPaint()
    {
        this.EnableCameraPaint();
        this.DisableCameraRock();
    }

    public void SwitchCameraRock()
    {
        this.EnableCameraRock();
        this.DisableCameraPaint();
    }

    public void EnableCameraPaint()
    {
        this.CameraPaint.enabled = true;
        this.CameraPaint.PreviewIconRenderer.enabled = true;
    }

    public void DisableCameras()
    {
        this.DisableCameraPaint();
        this.DisableCameraRock();
    }

    public void DisableCameraPaint()
    {
        this.CameraPaint.PreviewIconRenderer.enabled = false;
        this.CameraPaint.enabled = false;
    }

    public void EnableCameraRock()
    {
        this.CameraRock.enabled = true;
    }

    public void DisableCameraRock()
    {
        this.CameraRock.enabled = false;
    }
    #endregion

    #region InteractWithCsDev

    public void SelectRock(LandscapeRockEditorCtrl ctrl)
    {
        this.GuiEditor.SetSelectRock(ctrl);
    }

    public void DisplayMousePos(Vector2 cursorPos)
    {
        // Cursor x is the column and y the row, truncated to int: (3.7, 5.2) shows row 5, column
        // 3. Outside the grid, both labels are cleared.
        Point2Int cells = new Point2Int((int)cursorPos.y, (int)cursorPos.x);
        if (GridPoint2.InRange(cells.row, cells.column))
        {
            this.GridPosColumn.text = cells.column.ToString();
            this.GridPosRow.text = cells.row.ToString();
        }
        else
        {
            this.GridPosColumn.text = string.Empty;
            this.GridPosRow.text = string.Empty;
        }
    }

    #endregion

    #region PrivateMethods

    private void LoadMap(WorldData worldData)
    {
        Point2Int gridSize = worldData.MapSize;
        // The static grid is set before the canvas is sized from GridPoint2.GridSize.
        GridPoint2.InitGrid(gridSize.row, gridSize.column);
        this.CanvasWorldSpace = global::CanvasWorldSpace.CreateInstance();
        this.CanvasWorldSpace.InitBackgroundAndForeground(new Point2Int(GridPoint2.GridSize.row, GridPoint2.GridSize.column));
        this.CanvasWorldSpace.InitBackgroundMap(new Point2Int(GridPoint2.GridSize.row, GridPoint2.GridSize.column));
        this.MapCore = Tool.Builder.CreateGameObject<MapEditorMapCore>(null);
        this.MapCore.Init(worldData);
        // Both editor cameras are added as components on the main camera, and paint mode starts
        // enabled.
        this.CameraPaint = Camera.main.gameObject.AddComponent<MapEditorCamera>();
        this.CameraRock = Camera.main.gameObject.AddComponent<MapEditorCameraSelectAndMove>();
        this.EnableCameraPaint();
		this.GuiEditor.Init();
        this.GuiMainMenu.enabled = false;
        this.GuiEditor.enabled = true;
    }

    private void LoadRock(ConfigRock configRock, Sprite backgroundMap)
    {
        this.RockCore = Tool.Builder.CreateGameObject<MapEditorRockCore>(null);
        // Init runs before CameraPaint is added; the rock core's Start, which uses CameraPaint,
        // runs later.
        this.RockCore.Init(configRock);
		this.CameraPaint = Camera.main.gameObject.AddComponent<MapEditorCamera>();
        this.CanvasWorldSpace = global::CanvasWorldSpace.CreateInstance();
        // The canvas is sized in pixels from RockSize, not in grid cells.
        this.CanvasWorldSpace.InitBackgroundAndForeground(new Point2Int(configRock.RockSize.row, configRock.RockSize.column));
        this.CanvasWorldSpace.SetBackgroundMap(backgroundMap);
        this.GuiEditorRock.UpdateGuiPanel();
        this.GuiMainMenu.enabled = false;
        this.GuiEditorRock.enabled = true;
    }

    private ConfigRock LoadRockConfig(string configId)
    {
        // Returns null when no config with this id exists, so that LoadRock builds a fresh one.
        return Game.Static.ConfigDb.ConfigExists(configId) ? Game.Static.ConfigDb.GetConfig<ConfigRock>(configId) : null;
    }

    private string GetConfigId(string rockTextureName)
    {
        return rockTextureName;
    }

    #endregion
}
