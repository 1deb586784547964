/*
 * Immediate-mode GUI panel for the map editor. It picks the paint mode (eraser, water, country or
 * rocks), sets the paint cursor size and chooses a country. It also creates, selects, deletes,
 * scales and rotates rocks, forwarding every change to the map core. Start builds the GUI contents
 * once. _mapCore is assigned only in Init and OnGUI reads it, so Init has to be called before the
 * panel draws. Choosing the rock mode keeps the current rock selection; the other modes clear it.
 */
using UnityEngine;

using System;

/// <summary>
/// This gui as much as possible must calls only public methods of classes: MapEditorMapCore and MapEditorMapIO
/// </summary>
public class MapEditorGuiEditor : MonoBehaviour {
	/// <summary>
	/// Edge length in pixels of the colour swatch textures.
	/// </summary>
	private const int SIZE = 16;

	private MapEditorMapCore _mapCore;

	public bool IsSelectedRock {
		get { return SelectedRockCtrl != null; }
	}

	public LandscapeRockEditorCtrl SelectedRockCtrl { get; private set; }
	public bool IsMouseOverGui { get; private set; }
	public Vector2 Cursor { get; private set; }

	private GUIContent _undefinedGuiContent;
	private GUIContent _waterGuiContent;

	private GUIContent[] _mainPanelSelectionArray;
	private int _mainPanelSelectedIndex;

	/// <summary>
	/// Cursor size is kept as text so the field shows exactly what was last accepted; Cursor
	/// changes only when the text parses.
	/// </summary>
	private string _cursorWidth = "1.00";
	private string _cursorHeight = "1.00";

	private Vector2 _countryScrollPos = Vector2.zero;
	/// <summary>
	/// _countryIdArray and _countryGuiContentArray are parallel: entry i of one describes entry i
	/// of the other.
	/// </summary>
	private int[] _countryIdArray;
	private int _countrySelectedIndex = 0;
	private GUIContent _countryGuiContent;
	private GUIContent[] _countryGuiContentArray;

	/// <summary>
	/// Parallel to _rockGuiContentArray; the index links a button to its rock config id.
	/// </summary>
	private string[] _rockConfigIdArray;
	private GUIContent _rockGuiContent;
	private GUIContent[] _rockGuiContentArray;
	private Vector2 _rockScrollPos = Vector2.zero;

	private void Start() {
		// colors
		Color color = Constants.WATER_COLOR;
		Texture texture = CreateTexture(color, SIZE);
		_waterGuiContent = new GUIContent("Water", texture);
		Color color2 = Constants.UNDEFINED_COLOR;
		Texture texture2 = CreateTexture(color2, SIZE);
		_undefinedGuiContent = new GUIContent("Eraser", texture2);
		_countryGuiContent = new GUIContent("Country");
		_countryIdArray = Constants.GetCountryIdArray();
		_countryGuiContentArray = new GUIContent[_countryIdArray.Length];
		for (int i = 0; i < _countryIdArray.Length; ++i) {
			int id = _countryIdArray[i];
			string name = Constants.GetCountryName(id);
			Color countryColor = Constants.GetCountryColor(id);
			Texture countryTexture = CreateTexture(countryColor, SIZE);
			_countryGuiContentArray[i] = new GUIContent(name, countryTexture);
		}
		// rocks
		_rockConfigIdArray = Game.Static.ConfigDb.GetConfigKeyArray<ConfigRock>();
		_rockGuiContent = new GUIContent("Rocks");
		_rockGuiContentArray = new GUIContent[_rockConfigIdArray.Length];
		for (int i = 0; i < _rockConfigIdArray.Length; ++i) {
			_rockGuiContentArray[i] = new GUIContent("Load " + _rockConfigIdArray[i]);
		}
		// basic
		_mainPanelSelectionArray = new GUIContent[] { _undefinedGuiContent, _waterGuiContent, _countryGuiContent, _rockGuiContent };
	}

	private void OnGUI() {
		GUILayout.BeginVertical();
		if (GUILayout.Button("Exit")) {
			MapEditorSceneCtrl.Instance.CloseMap();
		}
		if (GUILayout.Button("Export")) {
			MapEditorSceneCtrl.Instance.ExportMap();
		}
		if (GUILayout.Button("Export Save in Game")) {
			MapEditorSceneCtrl.Instance.ExportMapInGame();
		}
		GUILayout.Space(10);
		if (GUILayout.Button("Refresh names")) {
			MapEditorSceneCtrl.Instance.MapCore.RefreshNames();
		}
		GuiBtnFillEmptyCells();
		GUILayout.Space(10);
		// The cursor size fields are hidden while the rock mode is active.
		if (!_mapCore.RockEnabled) {
			String newCursorWidth = GUILayout.TextField(_cursorWidth);
			if (_cursorWidth != newCursorWidth) {
				float newWidth;
				// Valid text is rounded to two decimals and rewritten, e.g. "1.256" becomes 1.26
				// shown as "1.26". Unparseable text, such as an empty field, leaves _cursorWidth
				// unchanged, so the field reverts on the next frame.
				if (float.TryParse(newCursorWidth, out newWidth)) {
					Cursor = new Vector2((float)System.Math.Round(newWidth, 2), Cursor.y);
					_cursorWidth = Cursor.x.ToString("F2");
					// The paint preview's x scale mirrors the cursor width.
					Transform previewTransform = MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.transform;
					Vector3 previewScale = previewTransform.localScale;
					previewScale.x = Cursor.x;
					previewTransform.localScale = previewScale;
				}
			}
			String newCursorHeight = GUILayout.TextField(_cursorHeight);
			if (_cursorHeight != newCursorHeight) {
				float newHeight;
				if (float.TryParse(newCursorHeight, out newHeight)) {
					Cursor = new Vector2(Cursor.x, (float)System.Math.Round(newHeight, 2));
					_cursorHeight = Cursor.y.ToString("F2");
					Transform previewTransform = MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.transform;
					Vector3 previewScale = previewTransform.localScale;
					previewScale.y = Cursor.y;
					previewTransform.localScale = previewScale;
				}
			}
		}
		// One-column grid; the mode is switched only when the chosen index changes.
		int newlyMainPanelSelectedIndex = GUILayout.SelectionGrid( _mainPanelSelectedIndex, _mainPanelSelectionArray, 1 );
		if (_mainPanelSelectedIndex != newlyMainPanelSelectedIndex) {
			_mainPanelSelectedIndex = newlyMainPanelSelectedIndex;
			// Dispatch compares the content objects rather than indices, so it does not depend on
			// the array's order.
			if (_mainPanelSelectionArray[_mainPanelSelectedIndex] == _countryGuiContent) {
				SelectCountry();
			} else if (_mainPanelSelectionArray[_mainPanelSelectedIndex] == _waterGuiContent) {
				SelectWater();
			} else if (_mainPanelSelectionArray[_mainPanelSelectedIndex] == _undefinedGuiContent) {
				SelectUndefined();
			} else if (_mainPanelSelectionArray[_mainPanelSelectedIndex] == _rockGuiContent) {
				SelectRock();
			} else {
				LogUtils.Wtf("Unsupported _selectedMainPanelId " + _mainPanelSelectionArray[_mainPanelSelectedIndex]);
			}
		}
		GuiPanelRock();
		// Only the country mode shows the country list; a new selection sends the matching id to
		// the map core.
		if (_mapCore.CountryEnabled) {
			GUILayout.Space(10);
			_countryScrollPos = GUILayout.BeginScrollView( _countryScrollPos );
			int newlyCountrySelectedIndex = GUILayout.SelectionGrid(_countrySelectedIndex, _countryGuiContentArray, 1);
			if (_countrySelectedIndex != newlyCountrySelectedIndex) {
				_countrySelectedIndex = newlyCountrySelectedIndex;
				int newCountryId = _countryIdArray[_countrySelectedIndex];
				_mapCore.SetCountryId(newCountryId);
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

		// Layout rectangles are only valid during Repaint; after EndVertical the last rect is the
		// whole panel's vertical group.
		if (Event.current.type == EventType.Repaint) {
			IsMouseOverGui = GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition);
		}
	}

	public void SetSelectRock(LandscapeRockEditorCtrl ctrl) {
		SelectedRockCtrl = ctrl;
	}

	public void Init() {
		_mapCore = MapEditorSceneCtrl.Instance.MapCore;
		_mainPanelSelectedIndex = 0;
		SelectUndefined();
		ResetSelectedRock();
		RefreshCursorSize();
	}

	private Texture CreateTexture(Color color, int size) {
		// Builds a single-colour swatch: every pixel is set to the colour, and Apply(false)
		// uploads it without mipmaps.
		Texture2D texture = new Texture2D(size, size, TextureFormat.RGB24, false);
		Color[] pixels = new Color[texture.width * texture.height];
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = color;
		}
		texture.SetPixels(pixels);
		texture.Apply(false);
		return texture;
	}

	private void GuiBtnFillEmptyCells() {
		// The fill button is drawn only while the map reports empty cells.
		if (! _mapCore.IsEmptyCells() ) return;
		if (! GUILayout.Button("To fill empty cells")) return;
		_mapCore.ToFillEmptyCells();
	}

	private void GuiPanelRock() {
		if (!_mapCore.RockEnabled) return;
		GUILayout.Space(10);
		_rockScrollPos = GUILayout.BeginScrollView(_rockScrollPos);
		// Load rocks
		for (int i = 0; i < _rockGuiContentArray.Length; ++i) {
			GuiBtnLoadRock(_rockGuiContentArray[i], _rockConfigIdArray[i]);
		}
		GUILayout.Space(10);
		// Loaded rocks
		LandscapeRockEditorCtrl[] rocks = _mapCore.GetRockCtrlArray();
		for (int i = 0; i < rocks.Length; ++i) {
			GuiPanelCreatedRock(rocks[i], i);
		}
		GUILayout.EndScrollView();
	}

	private void GuiBtnLoadRock(GUIContent content, string rockId) {
		if (!GUILayout.Button(content)) return;
		_mapCore.CreateRock(rockId);
	}

	private void GuiPanelCreatedRock(LandscapeRockEditorCtrl ctrl, int number) {
		GuiBtnSelectRock( ctrl, string.Concat("[", number, "] ", ctrl.View.name));
		GuiPanelToolbarRock(ctrl);
	}

	private void GuiBtnSelectRock( LandscapeRockEditorCtrl ctrl, string rockName) {
		if (!GUILayout.Button(rockName)) return;
		// Clicking the selected rock's button deselects it; any other rock's button selects that
		// rock.
		SelectedRockCtrl = (SelectedRockCtrl == ctrl) ? null : ctrl;
	}

	private void GuiPanelToolbarRock( LandscapeRockEditorCtrl ctrl) {
		// Only the selected rock shows delete, scale and rotate controls.
		if (SelectedRockCtrl != ctrl) return;
		GuiBtnDeleteRock(ctrl);
		GuiTextFieldRockScale(ctrl);
		GuiTextFieldRockRotate(ctrl);
		GUILayout.Space(10);
	}

	private void GuiBtnDeleteRock(LandscapeRockEditorCtrl ctrl) {
		if (!GUILayout.Button("Delete")) return;
		_mapCore.DeleteRock(ctrl);
		// The selection is cleared after deleting so SelectedRockCtrl does not keep the removed
		// rock.
		ResetSelectedRock();
	}

	private void GuiTextFieldRockScale( LandscapeRockEditorCtrl ctrl) {
		GUILayout.Label("Image scale");
		float prevScale = ctrl.GetImageScale();
		// The field is seeded from the rock's current scale each frame, so text that fails to
		// parse or that SetImageScale rejects is replaced next frame. Cells are recomputed only
		// when the new scale is accepted.
		string newScaleStr = GUILayout.TextField(prevScale.ToString("F2"));
		float newScale;
		if (!float.TryParse(newScaleStr, out newScale)) return;
		if (!ctrl.SetImageScale(newScale)) return;
		_mapCore.SetRockCells(ctrl);
	}

	private void GuiTextFieldRockRotate(LandscapeRockEditorCtrl ctrl) {
		GUILayout.Label("Image rotate");
		int prevRotate = ctrl.GetImageRotate();
		// Works like the scale field: it is reseeded from the current rotation, and cells are
		// recomputed only when SetImageRotate accepts the value.
		string newRotateStr = GUILayout.TextField(prevRotate.ToString());
		int newRotate;
		if (!int.TryParse(newRotateStr, out newRotate)) return;
		if (!ctrl.SetImageRotate(newRotate)) return;
		_mapCore.SetRockCells(ctrl);
	}

	private void ResetSelectedRock() {
		SetSelectRock(null);
	}

	private void SelectCountry() {
		_mapCore.EnableCountry();
		ResetSelectedRock();
	}

	private void SelectWater() {
		_mapCore.EnableWater();
		ResetSelectedRock();
	}

	private void SelectUndefined() {
		_mapCore.EnableUndefined();
		ResetSelectedRock();
	}

	private void SelectRock() {
		// Unlike the other modes, entering rock mode keeps the current rock selection.
		_mapCore.EnableRock();
	}

	private void RefreshCursorSize() {
		float cursorWidth, cursorHeight;
		// Cursor is seeded from the text only while it is still zero, so later Init calls keep the
		// existing size; the defaults "1.00" give (1, 1).
		if (Cursor == Vector2.zero && float.TryParse(_cursorWidth, out cursorWidth) && float.TryParse(_cursorHeight, out cursorHeight)) {
			Cursor = new Vector2((float)System.Math.Round(cursorWidth, 2), (float)System.Math.Round(cursorHeight, 2));
		}
		Transform previewTransform = MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.transform;
		Vector3 previewScale = previewTransform.localScale;
		previewScale.x = Cursor.x;
		previewScale.y = Cursor.y;
		previewTransform.localScale = previewScale;
	}
}
