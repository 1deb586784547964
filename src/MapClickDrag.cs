/*
 * Turns mouse or single-touch input on the map into camera drags and cell clicks. Each frame
 * Update runs the held, release and press handlers in that order, so a press recorded this frame
 * is first dragged on the next frame. A press must start over a map cell, inside the camera and
 * off any UI element. It then drags the camera until release, and it counts as a click only while
 * the pointer stays within a small screen distance. Every release or drag-out requests a camera
 * alignment, which Update performs after half a second without a press.
 */
using UnityEngine;

public class MapClickDrag : MonoBehaviour
{
    #region Properties

    public GameObject CachedGameObject { get; private set; }
    public Transform CachedTransform { get; private set; }

    #endregion Properties

    #region Methods

    void Awake()
    {
        // Caches the object's own GameObject and Transform; MapCtrl.DestroySystem reads both to
        // detach and destroy this view.
        this.CachedGameObject = base.gameObject;
        this.CachedTransform = base.transform;
    }

    private void Update()
    {
        if (Input.touchCount <= 1)
        {
            this.MouseButton();
            this.MouseButtonUp();
            this.MouseButtonDown();
        }
        else
        {
            // Two or more touches cancel any press and pending click without requesting an
            // alignment, so a multi-finger gesture does not pan the camera or select a cell.
            _isDown = _isClick = false;
        }



        // Alignment waits only in play state or with the creation window open, and never while a
        // press is held.
        if (this.IsStatePlay() == false && IsPanelCreation() == false) { return; }
        if (_isDown) { return; }
        if (_isAlignCameraRequested == false) { return; }

        // The cooldown counts from the last request, so alignment happens 0.5 seconds after the
        // latest release or drag-out; each new request restarts it through RequestAlignCamera.
        _cooldown += Time.deltaTime;
        if (_cooldown < 0.5f) { return; }
        this.ToAlignCamera();
        _isAlignCameraRequested = false;
        _cooldown = 0;
    }

    private void RequestAlignCamera()
    {
        _isAlignCameraRequested = true;
        _cooldown = 0;
    }

    private void MouseButtonDown()
    {
        if (Input.GetMouseButtonDown(0) == false) { return; }
        // Presses register in country selection, in play with no panel open, or with the creation
        // window open.
        if (this.IsStateSelectCountry() == false && this.IsStatePlay() == false && IsPanelCreation() == false) { return; }
        if (_isDown) { return; }

        // The world point under the press picks the cell: its y truncates to the row and its x to
        // the column, so world point (3.7, 12.2) is row 12, column 3.
        _startScreenPosOfMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        _startWorldPoint = CameraCtrl.Instance.CachedCamera.ScreenToWorldPoint(_startScreenPosOfMouse);
        if (CameraCtrl.Instance.InCamera(_startScreenPosOfMouse) == false) { return; }

        if (GridPoint2.InRange((int)_startWorldPoint.y, (int)_startWorldPoint.x) == false) { return; }
        if (this.IsPointerOverUiObject(_startScreenPosOfMouse)) { return; }

        // _isDown blocks a second press until release, and the camera position stored here anchors
        // every drag frame of this press.
        _isDown = true;
        _isClick = true;
        _startPosOfCamera = CameraCtrl.Instance.CachedTransform.position;

        // Game.ToSkip is paired with Game.ResetSkip in ToAlignCamera, which runs after the
        // release.
        Game.ToSkip();
    }

    private void MouseButton()
    {
        if (_isDown == false) { return; }

        _endScreenPosOfMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Moving out of the camera's screen area ends the press as if released, but without a
        // click.
        if (CameraCtrl.Instance.InCamera(_endScreenPosOfMouse) == false) { _isDown = false; _isClick = false; RequestAlignCamera(); return; }
        // The camera is placed from the press's start values each frame rather than moved step by
        // step, so small errors do not add up over a long drag.
        if (this.IsStateSelectCountry() == true || this.IsStatePlay() == true || IsPanelCreation()) { CameraCtrl.Instance.ForceSet(this.GetPosOffsetOfCamera(_startPosOfCamera, _startScreenPosOfMouse, _endScreenPosOfMouse)); }
        if (_isClick == false) { return; }

        float endDist = Vector2.Distance(_startScreenPosOfMouse, _endScreenPosOfMouse);
        // Once the pointer goes beyond _maxDistForClick the press stays a drag, even if the
        // pointer comes back.
        if (endDist > _maxDistForClick) { _isClick = false; }
    }

    private void MouseButtonUp()
    {
        if (Input.GetMouseButtonUp(0) == false) { return; }
        if (_isDown == false) { return; }

        // A release fires the click only if the pointer never went beyond the threshold; either
        // way an alignment is requested.
        if (_isClick) { this.OnPointerClick(); }
        _isDown = false;
        _isClick = false;
        this.RequestAlignCamera();
    }

    private void OnPointerClick()
    {
        // Range is checked again against the stored start point, and the cell's first landscape
        // controller supplies the land id.
        if (GridPoint2.InRange((int)_startWorldPoint.y, (int)_startWorldPoint.x) == false) { return; }
        GridPoint2 cellPos = GridPoint2.Get((int)_startWorldPoint.y, (int)_startWorldPoint.x);
        MapCell cell = Game.MapCore.GetMapCell(cellPos);

        LandscapeCountryCtrl country;
        if (cell.TryGetFirstLandscapeCtrl(out country))
        {
            int landId = country.LandId;
                        
            // Country selection takes precedence over play; in play the cast expects the state
            // handler to be GuiBsStatePlay.
            if (this.IsStateSelectCountry() == true) { CountrySelectSceneCtrl.Instance.SelectCountry(landId); }
            else if (this.IsStatePlay() == true) { ((GuiBsStatePlay)Game.Gui.StateHandler).ShowWindow(landId, cellPos); }
        }
    }

    private bool IsStateSelectCountry()
    {
        return CountrySelectSceneCtrl.Instance != null;
    }

    private bool IsStatePlay()
    {
        // True only when the GUI is in play and the play handler shows no panel, so an open panel
        // blocks dragging and clicks on the map.
        return Game.Gui != null && Game.Gui.State == GuiStates.Play && ((GuiBsStatePlay)Game.Gui.StateHandler).VisiblePanel == null;
    }

    private bool IsPanelCreation()
    {
        return Game.Gui != null && Game.Gui.State == GuiStates.Play && ((GuiBsStatePlay)Game.Gui.StateHandler).CreationWindow.IsVisible;
    }

    private void ToAlignCamera()
    {
        Game.ResetSkip();

        // Only a camera that shows black screen is moved back.
        if (CameraCtrl.Instance.IsBlackScreen() == true)
        {
            CameraCtrl.Instance.MoveTo(CameraCtrl.Instance.GetPositionWithoutBlackScreen(), true);
        }
    }

    private bool IsPointerOverUiObject(Vector2 pos)
    {
        return this.GetCountUiObjectOverPointer(pos) > 0;
    }

    private int GetCountUiObjectOverPointer(Vector2 pos)
    {
        return Tool.Raycast.GetRaycastListUiObjectOverPointer(pos).Count;
    }

    private Vector3 GetPosOffsetOfCamera(Vector3 startPosOfCamera, Vector3 startPosOfMouse, Vector3 endPosOfMouse)
    {
        // Subtracting the pointer's world movement from the camera's start keeps the grabbed world
        // point under the pointer: a pointer moved 2 units right puts the camera 2 units left of
        // where it began, with z fixed at -100.
        Vector3 posOffsetOfMouse = CameraCtrl.Instance.CachedCamera.ScreenToWorldPoint(endPosOfMouse) - CameraCtrl.Instance.CachedCamera.ScreenToWorldPoint(startPosOfMouse);
        Vector3 endPos = startPosOfCamera - posOffsetOfMouse;

        Vector3 result = Vector3.zero;
        result.x = endPos.x;
        result.y = endPos.y;
        result.z = -100;

        return result;
    }

    #endregion Methods

    #region Fields

    private const float IN_CLICK = 5f; //in dp

    private bool _isDown;
    private bool _isClick;
    private Vector2 _startScreenPosOfMouse;
    private Vector2 _endScreenPosOfMouse;
    private Vector3 _startPosOfCamera;
    private Vector3 _startWorldPoint;


    /// <summary>
    /// Set on each release or drag-out and cleared after the alignment runs; _cooldown counts the
    /// seconds since it was set.
    /// </summary>
    private bool _isAlignCameraRequested;
    private float _cooldown;

    /// <summary>
    /// Converts 5 dp to pixels: at 320 dpi the click threshold is 5 * 320 / 160 = 10 pixels.
    /// </summary>
    private readonly float _maxDistForClick = IN_CLICK * Screen.dpi / 160;

    #endregion Fields
}
