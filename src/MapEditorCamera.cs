/*
 * Runs a map-editor camera each frame: left drag paints, right drag pans, the scroll wheel zooms,
 * and a plane instance follows the cursor as a preview icon. Awake centres the main camera on the
 * grid and sets the first zoom. Every zoom change goes through SetOrthographicSize, which also
 * updates the pan multiplier. Painting and the cursor readout are passed to
 * MapEditorSceneCtrl.Instance.
 */
using UnityEngine;

using static Tool;
using Screen = UnityEngine.Screen;
using Time = UnityEngine.Time;

public class MapEditorCamera : MonoBehaviour
{
    private const int CAMERA_ORTHOGRAPHIC_SIZE_SPEED = 100;

    private Camera _camera;
    private Transform _cameraTransform;

    /// <summary>
    /// World units per screen pixel, set only by SetOrthographicSize; panning scales the mouse
    /// delta by it.
    /// </summary>
    private float _cameraMouseMultiplier;

    private bool _rmbPressed;
    private bool _lmbPressed;

    private Vector2 _lastMousePos;

    private int _lastScreenHeight;

    private Transform _previewIconTransform;
    public Renderer PreviewIconRenderer { get; private set; }

    void Awake()
    {
        _camera = Camera.main;
        _cameraTransform = _camera.transform;

        Vector3 gridSize = Convert.GetVector2(GridPoint2.GridSize);
        // Centres the view on the grid and moves the camera 10 units along -z so the grid lies in
        // front of it.
        _cameraTransform.position = gridSize * 0.5f + Vector3.back * 10.0f;

        _lastScreenHeight = Screen.height;
        // The view height is twice orthographicSize, so the whole view spans GridSize.column world
        // units vertically.
        SetOrthographicSize(GridPoint2.GridSize.column * 0.5f);

        _previewIconTransform = ((GameObject)Instantiate(MapEditorSceneCtrl.Instance.PlanePrefab)).transform;
        PreviewIconRenderer = _previewIconTransform.renderer;
    }

    void Update()
    {
        // target fps
        Application.targetFrameRate = (_lmbPressed || _rmbPressed) ? -1 : 25;

        if (_lastScreenHeight != Screen.height)
        {
            // Scaling by the height ratio keeps world units per pixel fixed on resize: size 10 at
            // 600 px becomes 20 at 1200 px, still 1/30 unit per pixel.
            SetOrthographicSize(_camera.orthographicSize * Screen.height / _lastScreenHeight);

            _lastScreenHeight = Screen.height;
        }

        Vector2 mousePos = Input.mousePosition;
        Vector2 mouseViewPort = _camera.ScreenToViewportPoint(mousePos);

        bool inScreenView = InScreenView(mouseViewPort);
        Vector2 deltaMousePos = mousePos - _lastMousePos;
        Vector3 mouseWorldPos = _camera.ScreenToWorldPoint(mousePos);

        MapEditorSceneCtrl.Instance.DisplayMousePos(mouseWorldPos);
        if ((!MapEditorSceneCtrl.Instance.IsMouseOverGui()) && (!Math.IsVectorZero(deltaMousePos)))
        {
            // A viewport z of 1 places the preview one unit in front of the camera.
            _previewIconTransform.position = _camera.ViewportToWorldPoint((Vector3)mouseViewPort + Vector3.forward);
        }

        if (_lmbPressed)
        {
            // Checking the held state as well ends the drag even when the release event was not
            // seen.
            if (Input.GetMouseButtonUp(0) || (!Input.GetMouseButton(0)))
            {
                _lmbPressed = false;
            }
            else if (!Math.IsVectorZero(deltaMousePos))
            {
                Paint(mouseViewPort);
            }
        }
        else if (inScreenView && Input.GetMouseButtonDown(0) && (!MapEditorSceneCtrl.Instance.IsMouseOverGui()))
        {
            _lmbPressed = true;

            Paint(mouseViewPort);
        }

        if (_rmbPressed)
        {
            if (Input.GetMouseButtonUp(1) || (!Input.GetMouseButton(1)))
            {
                _rmbPressed = false;
            }
            else
            {
                // Subtracting moves the camera against the drag, so the map follows the cursor.
                _cameraTransform.position -= (Vector3)deltaMousePos * _cameraMouseMultiplier;
            }
        }
        else if (inScreenView && Input.GetMouseButtonDown(1))
        {
            _rmbPressed = true;
        }

        if (inScreenView)
        {
            float zoomDelta = Input.GetAxis("Mouse ScrollWheel");
            if (!Math.IsFloatZero(zoomDelta, 0.001f))
            {
                // The step ignores the wheel's magnitude and only uses its sign: 100 units per
                // second, so at 25 fps one frame changes the size by 4.
                float cameraOrthographicSizeDelta = CAMERA_ORTHOGRAPHIC_SIZE_SPEED * Time.deltaTime;
                if (zoomDelta < 0.0f)
                {
                    cameraOrthographicSizeDelta = -cameraOrthographicSizeDelta;
                }

                SetOrthographicSize(_camera.orthographicSize + cameraOrthographicSizeDelta);
            }
        }

        // Read on every frame, so the very first delta is measured from zero.
        _lastMousePos = Input.mousePosition;
    }

    public void DestroyPreviewIcon()
    {
        Destroy(_previewIconTransform.gameObject);
    }

    private void SetOrthographicSize(float size)
    {
        // At the upper bound, half the screen height, one world unit maps to one pixel.
        _camera.orthographicSize = Mathf.Clamp(size, 5, Screen.height * 0.5f);
        _cameraMouseMultiplier = _camera.orthographicSize * 2.0f / Screen.height;
    }

    private bool InScreenView(Vector2 viewPort)
    {
        // Strict comparisons leave the window's edges outside the view.
        return (0.0f < viewPort.x) && (viewPort.x < 1.0f) &&
               (0.0f < viewPort.y) && (viewPort.y < 1.0f);
    }

    private void Paint(Vector2 mouseViewPort)
    {
        Vector3 mouseWorldPos = _camera.ViewportToWorldPoint(mouseViewPort);
        MapEditorSceneCtrl.Instance.Paint(mouseWorldPos);
    }
}
