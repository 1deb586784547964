/*
 * Drives the map editor's camera and rock dragging each frame from raw mouse input. A left press
 * selects a rock under the pointer through UI raycasts. While the button is held, the selected
 * rock follows the cursor: the world-space offset since the press is rounded to a grid pivot. A
 * right drag pans the camera by the screen-space mouse delta, and the wheel zooms.
 * SetOrthographicSize keeps the zoom and the pan multiplier in step, and the mouse position stored
 * at the end of Update is the base for the next frame's delta.
 */
using System.Collections.Generic;
using UnityEngine;


public class MapEditorCameraSelectAndMove : MonoBehaviour {
	private const int CAMERA_ORTHOGRAPHIC_SIZE_SPEED = 100; // zoom speed of camera orthographic size

	private Camera _camera;
	private Transform _cameraTransform;
	private float _cameraMouseMultiplier;

	private bool _rmbPressed;
	private bool _lmbPressed;

	private int _lastScreenHeight;
	private Vector2 _lastMousePos;

	private bool _attachedRock;
	private Point2Int _attachedRockPos;
	private Vector3 _startMousePos;

	public Renderer PreviewIconRenderer { get; private set; }

	private void Awake() {
		_camera = Camera.main;
		_cameraTransform = _camera.transform;
		_lastScreenHeight = Screen.height;
		// Orthographic size is half the visible world height, so this initially shows about as
		// many world units vertically as the grid has columns, within the clamp.
		SetOrthographicSize(GridPoint2.GridSize.column * 0.5f);
	}

	private void Update() {
		// The frame rate is uncapped (-1 lets Unity use the platform default) while either button
		// is held, and capped at 25 otherwise.
		Application.targetFrameRate = (_lmbPressed || _rmbPressed) ? -1 : 25;

		// keep camera scale when screen size changes
		if (_lastScreenHeight != Screen.height) {
			// Scales the size by the height ratio so a world unit keeps the same pixel size, e.g.
			// size 10 at 600 px becomes 15 at 900 px.
			SetOrthographicSize(_camera.orthographicSize * Screen.height / _lastScreenHeight);
			_lastScreenHeight = Screen.height;
		}

		Vector2 mousePos = Input.mousePosition;
		Vector2 viewPort = _camera.ScreenToViewportPoint(mousePos);
		bool inScreenView = InScreenView(viewPort);
		Vector2 offsetPos;
		offsetPos = mousePos - _lastMousePos;
		Vector3 worldMousePos = _camera.ScreenToWorldPoint( mousePos );
		MapEditorSceneCtrl.Instance.DisplayMousePos(worldMousePos);

		if (_lmbPressed) {
			// Either the up event or the button no longer being held ends the drag and releases
			// the rock.
			if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0)) {
				_lmbPressed = false;
				_attachedRock = false;
			} else {
				if (_attachedRock) {
					var landscapeRockEditorCtrl = MapEditorSceneCtrl.Instance.GetSelectedRockCtrl();
					var offset = worldMousePos - _startMousePos;
					// Row follows world y and column follows world x, rounded to the nearest cell,
					// e.g. pivot (row 3, column 4) with offset (x 1.6, y -0.4) gives (3, 6).
					var movedPivot = new Point2Int( Mathf.RoundToInt(_attachedRockPos.row + offset.y), Mathf.RoundToInt(_attachedRockPos.column + offset.x) );
					// Pivot and cells are rebuilt only when the rounded pivot actually changes,
					// not on every frame of the drag.
					if (!landscapeRockEditorCtrl.GetPivot().HasSameValues(movedPivot)) {
						MapEditorSceneCtrl.Instance.MapCore.SetRockPivotAndCells(landscapeRockEditorCtrl, movedPivot);
					}
				}
			}
		} else if (inScreenView && Input.GetMouseButtonDown(0) && !MapEditorSceneCtrl.Instance.IsMouseOverGui()) {
			// A press starts only inside the viewport and not over the GUI.
			_lmbPressed = true;
			if (MapEditorSceneCtrl.Instance.IsSelectedRock()) {
				var landscapeRockEditorCtrl = MapEditorSceneCtrl.Instance.GetSelectedRockCtrl();
				// Pressing on the already selected rock attaches it; pressing elsewhere tries to
				// select another rock, and SelectRock sets _attachedRock on success, so one press
				// both selects and starts dragging.
				_attachedRock = RockCtrlExists(landscapeRockEditorCtrl, mousePos);
				if (!_attachedRock) {
					SelectRock(mousePos);
				}
			} else {
				SelectRock(mousePos);
			}
			if (_attachedRock) {
				// The drag is measured from this pivot and world position captured at the press
				// rather than summed per frame, so rounding never accumulates.
				_attachedRockPos = MapEditorSceneCtrl.Instance.GetSelectedRockCtrl().GetPivot();
				_startMousePos = _camera.ScreenToWorldPoint( mousePos );
			}
		}

		if (_rmbPressed) {
			if (Input.GetMouseButtonUp(1) || !Input.GetMouseButton(1)) {
				_rmbPressed = false;
			} else {
				// Subtracting makes the map follow the cursor; the multiplier converts pixels to
				// world units, e.g. size 10 at 500 px height gives 0.04 per pixel.
				_cameraTransform.position -= (Vector3)offsetPos * _cameraMouseMultiplier;
			}
		} else if (inScreenView && Input.GetMouseButtonDown(1)) {
			_rmbPressed = true;
		}

		if (inScreenView) {
			var wheelValue = Input.GetAxis("Mouse ScrollWheel");
			if (!Tool.Math.IsFloatZero(wheelValue, 0.001f)) {
				// Only the wheel's sign is used; the step is scaled by frame time so zoom speed is
				// per second, and scrolling up increases the size, showing more of the map.
				float zoomSpeed = CAMERA_ORTHOGRAPHIC_SIZE_SPEED * Time.deltaTime;
				if (wheelValue < 0f) {
					zoomSpeed = -zoomSpeed;
				}
				SetOrthographicSize(_camera.orthographicSize + zoomSpeed);
			}
		}
		_lastMousePos = Input.mousePosition;
	}

	private void SetOrthographicSize(float size) {
		// The upper clamp of half the screen height caps zoom-out at one world unit per pixel.
		_camera.orthographicSize = Mathf.Clamp(size, 5, Screen.height * 0.5f);
		_cameraMouseMultiplier = _camera.orthographicSize * 2f / Screen.height;
	}

	private bool InScreenView(Vector2 viewPort) {
		// Strict comparisons exclude the viewport edges themselves.
		return viewPort.x > 0 && viewPort.x < 1 && viewPort.y > 0 && viewPort.y < 1;
	}

	private bool RockCtrlExists( LandscapeRockEditorCtrl target, Vector2 mousePos ) {
		List<UnityEngine.EventSystems.RaycastResult> objectOverPointerList = Tool.Raycast.GetRaycastListUiObjectOverPointer(mousePos);
		for (int i = 0; i < objectOverPointerList.Count; i++) {
			// Matches when the target's view transform is among the UI objects under the pointer.
			if (target.View == objectOverPointerList[i].gameObject.transform) {
				return true;
			}
		}
		return false;
	}

	private LandscapeRockEditorCtrl GetRockCtrl( Vector2 mousePos ) {
		List<UnityEngine.EventSystems.RaycastResult> objectOverPointerList = Tool.Raycast.GetRaycastListUiObjectOverPointer(mousePos);
		for (int i = 0; i < objectOverPointerList.Count; i++) {
			// Returns the first hit, in the raycast list's order, that the map core resolves to a
			// rock.
			RectTransform rectTransform = (RectTransform)objectOverPointerList[i].gameObject.transform;
			LandscapeRockEditorCtrl ctrl = MapEditorSceneCtrl.Instance.MapCore.GetRockCtrl(rectTransform);
			if (ctrl != null) {
				return ctrl;
			}
		}
		return null;
	}

	private void SelectRock( Vector2 mousePos ) {
		LandscapeRockEditorCtrl ctrl = GetRockCtrl(mousePos);
		if (ctrl != null) {
			MapEditorSceneCtrl.Instance.SelectRock(ctrl);
			// Attaching here makes a press that selects a rock also start dragging it.
			_attachedRock = true;
		}
	}

} // MapEditorCameraSelectAndMove
