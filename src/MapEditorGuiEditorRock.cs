/*
 * Immediate-mode GUI panel for the rock editor. It offers exit and export buttons, a defense
 * coefficient field and a pixels-per-unit field with a separate apply button. It also has a cursor
 * size entered in whole units and a rock/eraser mode choice that is forwarded to the rock core.
 * UpdateGuiPanel fills the pixels-per-unit and coefficient text from the rock core; until it runs
 * those fields are null. Pixels-per-unit edits stay staged until the button applies them, yet the
 * cursor size already converts units to pixels with the staged value.
 */
using UnityEngine;
using System;

/// <summary>
/// This gui as much as possible must calls only public methods of classes: MapEditorRockMapCore and MapEditorRockMapIO
/// </summary>
public class MapEditorGuiEditorRock : MonoBehaviour {
	private const int SIZE = 16;

	private MapEditorRockCore _rockCore;

	public bool IsMouseOverGui { get; private set; }
	public Vector2 Cursor { get; private set; }

	private GUIContent _rockGuiContent;
	private GUIContent _eraserGuiContent;

	private GUIContent[] _mainPanelSelectionArray;
	private int _mainPanelSelectedIndex;

	/// <summary>
	/// _pixelsPerUnit is the last applied value, _pixelsPerUnitNew is the field's text, and
	/// _updatedPixelsPerUnit is true when they match, which hides the update button.
	/// </summary>
	private string _pixelsPerUnit;
	private string _pixelsPerUnitNew;
	private bool _updatedPixelsPerUnit = true;

	private string _defenseCoef;

	/// <summary>
	/// Cursor size in whole units; it is multiplied by pixels per unit before being stored in
	/// Cursor.
	/// </summary>
	private string _cursorWidth = "1";
	private string _cursorHeight = "1";

	private void Start() {
		Texture texture = CreateTexture(Constants.ROCK_COLOR, SIZE);
		_rockGuiContent = new GUIContent("Rock", texture);
		Texture texture2 = CreateTexture(Color.magenta, SIZE);
		_eraserGuiContent = new GUIContent("Eraser", texture2);
		// Index 0 is the rock mode, matching the initial _mainPanelSelectedIndex.
		_mainPanelSelectionArray = new GUIContent[] { _rockGuiContent, _eraserGuiContent };
	}

	private void OnGUI() {
		GuiEditor();
		// Layout rects are valid only during Repaint; the last rect here is the editor's vertical
		// group.
		if (Event.current.type == EventType.Repaint) {
			IsMouseOverGui = GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition);
		}
	}

	public void UpdateGuiPanel() {
		// Both the applied and the staged text get the core's value, so the update button starts
		// hidden.
		_pixelsPerUnit = _pixelsPerUnitNew = MapEditorSceneCtrl.Instance.RockCore.GetPixelsPerUnit().ToString();
		_defenseCoef = MapEditorSceneCtrl.Instance.RockCore.GetDefenseCoef().ToString("F2");
	}

	private Texture CreateTexture(Color color, int size) {
		Texture2D texture = new Texture2D(size, size, TextureFormat.RGB24, false);
		Color[] pixels = new Color[texture.width * texture.height];
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = color;
		}
		texture.SetPixels(pixels);
		texture.Apply(false);
		return texture;
	}

	private void GuiBtnExit() {
		if (! GUILayout.Button("Exit") ) return;
		MapEditorSceneCtrl.Instance.CloseMap();
	}

	private void GuiBtnExport() {
		if (!GUILayout.Button("Export")) return;
		MapEditorSceneCtrl.Instance.ExportRock();
	}

	private void GuiTextFieldPixelsPerUnit() {
		string newPixels = GUILayout.TextField(_pixelsPerUnitNew);
		// Compares against the applied value rather than the previous text, so typing the original
		// value back hides the update button again.
		if (_pixelsPerUnit != newPixels) {
			_pixelsPerUnitNew = newPixels;
			_updatedPixelsPerUnit = false;
		} else {
			_pixelsPerUnitNew = newPixels;
			_updatedPixelsPerUnit = true;
		}
	}

	private void GuiTextFieldDefenseCoef() {
		String newDefenseCoefStr = GUILayout.TextField(_defenseCoef);
		if (_defenseCoef == newDefenseCoefStr) return;
		float newDefenceCoef;
		// Only parsed changes reach the core and are shown in F2 form, e.g. "0.5" becomes "0.50".
		// Unparseable text leaves _defenseCoef unchanged, so the field reverts next frame.
		if (!float.TryParse(newDefenseCoefStr, out newDefenceCoef)) return;
		_defenseCoef = newDefenceCoef.ToString("F2");
		MapEditorSceneCtrl.Instance.RockCore.SetDefenseCoef(newDefenceCoef);
	}

	private void GuiBtnUpdatePixelsPerUnit() {
		if (_updatedPixelsPerUnit) return;
		if (!GUILayout.Button("Update PixelsPerUnit")) return;
		byte newPixelsPerUnit;
		// byte accepts 0 to 255 only; text that is out of range or not numeric applies nothing and
		// leaves the button visible.
		if ( byte.TryParse(_pixelsPerUnitNew, out newPixelsPerUnit) ) {
			MapEditorSceneCtrl.Instance.RockCore.SetGrid(newPixelsPerUnit);
			_pixelsPerUnit = _pixelsPerUnitNew;
			_updatedPixelsPerUnit = true;
		}
	}


	private void GuiPanelColors() {
		int newlyMainPanelSelectedIndex = GUILayout.SelectionGrid( _mainPanelSelectedIndex, _mainPanelSelectionArray, 1 );
		if (_mainPanelSelectedIndex != newlyMainPanelSelectedIndex) {
			_mainPanelSelectedIndex = newlyMainPanelSelectedIndex;
			if (_mainPanelSelectionArray[_mainPanelSelectedIndex] == _eraserGuiContent) {
				// Every choice other than the eraser enables rock painting.
				MapEditorSceneCtrl.Instance.RockCore.EnableEraser();
			} else {
				MapEditorSceneCtrl.Instance.RockCore.EnableRock();
			}
		}
	}

	private void GuiTextFieldCursorSize() {
		String newCursorWidth = GUILayout.TextField(_cursorWidth);
		int newWidth;
		byte npixels;
		// Pixel width is units times the staged pixels per unit, e.g. 3 with "16" gives 48. Text
		// that fails to parse leaves _cursorWidth unchanged, so the field reverts next frame.
		if (_cursorWidth != newCursorWidth && int.TryParse(newCursorWidth, out newWidth) && byte.TryParse(_pixelsPerUnitNew, out npixels)) {
			Cursor = new Vector2(newWidth * npixels, Cursor.y);
			_cursorWidth = newCursorWidth;
			Transform previewTransform = MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.transform;
			Vector3 previewScale = previewTransform.localScale;
			previewScale.x = Cursor.x;
			previewTransform.localScale = previewScale;
		}
		String newCursorHeight = GUILayout.TextField(_cursorHeight);
		int newHeight;
		// Same conversion for the height; it also depends on the staged pixels-per-unit text
		// parsing as a byte.
		if (_cursorHeight != newCursorHeight && int.TryParse(newCursorHeight, out newHeight) && byte.TryParse(_pixelsPerUnitNew, out npixels)) {
			Cursor = new Vector2(Cursor.x, newHeight * npixels);
			_cursorHeight = newCursorHeight;
			Transform previewTransform = MapEditorSceneCtrl.Instance.CameraPaint.PreviewIconRenderer.transform;
			Vector3 previewScale = previewTransform.localScale;
			previewScale.y = Cursor.y;
			previewTransform.localScale = previewScale;
		}
	}

	private void GuiEditor() {
		GUILayout.BeginVertical();
		GuiBtnExit();
		GuiBtnExport();
		GUILayout.Space(10);
		GUILayout.Label("DefenseCoef");
		GuiTextFieldDefenseCoef();
		GUILayout.Space(5);
		GUILayout.Label("PixelsPerUnit");
		GuiTextFieldPixelsPerUnit();
		// The update button appears only while the staged pixels-per-unit text differs from the
		// applied value.
		GuiBtnUpdatePixelsPerUnit();
		GUILayout.Space(5);
		GUILayout.Label("CursorSize");
		GuiTextFieldCursorSize();
		GUILayout.Space(10);
		
		GuiPanelColors();
		GUILayout.EndVertical();
	}
}
