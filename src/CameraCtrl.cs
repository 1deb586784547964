/*
 * Controls a single orthographic camera over a map grid, where x runs over columns, y runs over
 * rows and the orthographic size serves as the zoom. Every position or zoom write goes through
 * ForceSetInner. It clamps the value to the bounds set by Init, records it in the _debug fields
 * that Update checks, and, for zoom only, fires the registered zoom listeners. ForceSet applies a
 * value at once, while MoveTo, ZoomTo and MoveAndZoomTo start a coroutine that interpolates over
 * frames and holds IsWorking while it runs. Awake registers the component as the static Instance,
 * and IsBlackScreen and GetPositionWithoutBlackScreen test and correct the visible area against
 * the map rectangle.
 */
using System.Collections;
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    private const float step = 0.05f;
    /// <summary>
    /// Orthographic size last written by ForceSetInner; Update compares the camera against it, so
    /// any size change made without ForceSetInner shows up as a nonzero difference.
    /// </summary>
    private float _debugZoom;
    public Transform CachedTransform { get; private set; }
    public Camera CachedCamera { get; private set; }
    public float ZoomMax { get; private set; }
    public float ZoomMin { get; private set; }
    public float PosXMax { get; private set; }
    public float PosYMax { get; private set; }
    /// <summary>
    /// Zoom is the orthographic size, which is half the visible height in world units, so a larger
    /// value shows more of the map.
    /// </summary>
    public float Zoom { get { return this.CachedCamera.orthographicSize; } }
    /// <summary>
    /// Position last written by ForceSetInner, checked in Update the same way as _debugZoom.
    /// </summary>
    private Vector3 _debugPosition;
    /// <summary>
    /// Runs its listeners after every zoom write in ForceSetInner, including each frame of a zoom
    /// animation; it is created in Awake, so AddZoomListener before Awake has no helper to add to.
    /// </summary>
    private CallbackHelperAction _zoomCallbackHelper;

    /// <summary>
    /// Set in Awake; a second instance is logged through LogUtils.Wtf and then replaces the first.
    /// </summary>
    public static CameraCtrl Instance { get; private set; }
    /// <summary>
    /// True only while a MoveAndZoomToInner coroutine runs; ForceSet and a new animation log
    /// through LogUtils.Wtf when it is set, but neither is blocked.
    /// </summary>
    public bool IsWorking { get; private set; }

    public void AddZoomListener(System.Action callback)
    {
        this._zoomCallbackHelper.Add(callback);
    }
    public void RemoveZoomListener(System.Action callback)
    {
        this._zoomCallbackHelper.Remove(callback);
    }

    /// <summary>
    /// Sets the bounds used by both GetClamp overloads: zoom between 20 and zoomMax, x within
    /// 0..columns and y within 0..rows of the map. Until this runs, all these bounds are 0, so it
    /// has to come before any ForceSet or animation.
    /// </summary>
    public void Init(float zoomMax)
    {
        Point2Int mapSize = Game.MapCore.Size;
        this.ZoomMin = 20f;
        this.ZoomMax = zoomMax;
        this.PosXMax = mapSize.column;
        this.PosYMax = mapSize.row;
        return;
    }

    /// <summary>
    /// Grid overloads map column to x and row to y, and keep the camera's current z.
    /// </summary>
    public void ForceSet(GridPoint2 position)
    {
        if (this.IsWorking) LogUtils.Wtf();
        this.ForceSet(new Vector3(position.column, position.row, this.CachedTransform.position.z));
    }
    public void ForceSet(Vector3 position)
    {
        if (this.IsWorking) LogUtils.Wtf();
        this.ForceSetInner(position);
    }
    public void ForceSet(float zoom)
    {
        if (this.IsWorking) LogUtils.Wtf();
        this.ForceSetInner(zoom);
    }

    /// <summary>
    /// Each animation overload starts a new coroutine on this component and returns it, so a caller
    /// can yield on it to wait until the move or zoom finishes.
    /// </summary>
    public Coroutine MoveTo(GridPoint2 position, bool canSkip = false)
    {
        return this.MoveTo(new Vector3(position.column, position.row, this.CachedTransform.position.z), canSkip);
    }
    public Coroutine MoveTo(Vector3 position, bool canSkip = false)
    {
        // A null zoom makes the coroutine animate position only; ZoomTo passes a null position
        // instead.
        return this.StartCoroutine(this.MoveAndZoomToInner(position, null, canSkip));
    }
    public Coroutine ZoomTo(float zoom, bool canSkip = false)
    {
        return this.StartCoroutine(this.MoveAndZoomToInner(null, zoom, canSkip));
    }
    public Coroutine MoveAndZoomTo(GridPoint2 position, float zoom, bool canSkip = false)
    {
        return this.MoveAndZoomTo(new Vector3(position.column, position.row, this.CachedTransform.position.z), zoom, canSkip);
    }
    public Coroutine MoveAndZoomTo(Vector3 position, float zoom, bool canSkip = false)
    {
        return this.StartCoroutine(this.MoveAndZoomToInner(position, zoom, canSkip));
    }

    /// <summary>
    /// Clamps x and y to the map rectangle from Init and leaves z as is; on a 100 x 60 map, (120,
    /// -5, z) becomes (100, 0, z).
    /// </summary>
    public Vector3 GetClamp(Vector3 position)
    {
        return new Vector3(Mathf.Clamp(position.x, 0f, this.PosXMax), Mathf.Clamp(position.y, 0f, this.PosYMax), position.z);
    }
    public float GetClamp(float zoom)
    {
        return Mathf.Clamp(zoom, this.ZoomMin, this.ZoomMax);
    }

    /// <summary>
    /// True when the visible area extends past any edge of the map rectangle, meaning space beyond
    /// the map would show.
    /// </summary>
    public bool IsBlackScreen()
    {
        // The top-right corner uses the screen height scaled by the camera's viewport rect height,
        // so a camera drawing only part of the screen height is measured by the part it covers.
        Vector3 cameraPosMax = this.CachedCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * this.CachedCamera.rect.height, 0));
        Vector3 cameraPosMin = this.CachedCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        bool northOut = cameraPosMax.y > Game.MapCore.Size.row;
        bool southOut = cameraPosMin.y < 0f;
        bool westOut = cameraPosMin.x < 0f;
        bool eastOut = cameraPosMax.x > Game.MapCore.Size.column;
        // Both opposite sides out means the view is wider or taller than the map on that axis,
        // which no shift can fix; this is logged but still counts as out.
        if ((westOut && eastOut) || (northOut && southOut)) LogUtils.Wtf(westOut + " " + eastOut + " " + northOut + " " + southOut);
        return westOut || eastOut || northOut || southOut;
    }
    /// <summary>
    /// Returns, without applying it, the camera position shifted just enough to bring the
    /// out-of-map edges back onto the map; when both opposite sides are out, only west or south is
    /// corrected.
    /// </summary>
    public Vector3 GetPositionWithoutBlackScreen()
    {
        Vector3 cameraPosMax = this.CachedCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * this.CachedCamera.rect.height, 0));
        Vector3 cameraPosMin = this.CachedCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        bool northOut = cameraPosMax.y > Game.MapCore.Size.row;
        bool southOut = cameraPosMin.y < 0f;
        bool westOut = cameraPosMin.x < 0f;
        bool eastOut = cameraPosMax.x > Game.MapCore.Size.column;
        if ((westOut && eastOut) || (northOut && southOut)) LogUtils.Wtf();
        float nextX = this.CachedTransform.position.x;
        float nextY = this.CachedTransform.position.y;
        float nextZ = this.CachedTransform.position.z;
        if (westOut)
        {
            // Example: a left edge at x = -3 with the camera at x = 10 gives nextX = 13, putting
            // the left edge at 0; east uses the overshoot instead, so a right edge at 104 on a
            // 100-column map moves the camera by -4.
            nextX -= cameraPosMin.x;
        }
        else if (eastOut)
        {
            nextX += Game.MapCore.Size.column - cameraPosMax.x;
        }
        if (southOut)
        {
            nextY -= cameraPosMin.y;
        }
        else if (northOut)
        {
            nextY += Game.MapCore.Size.row - cameraPosMax.y;
        }
        return new Vector3(nextX, nextY, nextZ);
    }

    public void CameraEnable()
    {
        this.CachedCamera.enabled = true;
    }
    public void CameraDisable()
    {
        this.CachedCamera.enabled = false;
    }
    /// <summary>
    /// Takes a screen-space point and is true when its viewport coordinates lie in 0..1, bounds
    /// included, on both axes.
    /// </summary>
    public bool InCamera(Vector2 position)
    {
        Vector3 viewportPoint = this.CachedCamera.ScreenToViewportPoint(position);
        if (viewportPoint.x < 0f || viewportPoint.x > 1f || viewportPoint.y < 0f || viewportPoint.y > 1f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Caches transform and camera and seeds the _debug fields from the scene values, so the first
    /// Update checks see no difference; it also creates the listener helper on this game object.
    /// </summary>
    private void Awake()
    {
        if (CameraCtrl.Instance != null) LogUtils.Wtf();
        CameraCtrl.Instance = this;
        this.CachedTransform = this.transform;
        this.CachedCamera = this.camera;
        this._debugPosition = this.CachedTransform.position;
        this._debugZoom = this.CachedCamera.orthographicSize;
        this._zoomCallbackHelper = new CallbackHelperAction(this.gameObject);
    }
    /// <summary>
    /// Catches position or size changes that bypassed ForceSetInner.
    /// </summary>
    private void Update()
    {
        Tool.DataIntegrity.CheckZero(this.CachedTransform.position - this._debugPosition);
        Tool.DataIntegrity.CheckZero(this.CachedCamera.orthographicSize - this._debugZoom);
    }
    private void Destroy()
    {
        this._zoomCallbackHelper.CheckEmpty();
    }

    /// <summary>
    /// Interpolates from the values at start toward the targets, and a null target skips that part;
    /// with both null the loop never runs and IsWorking is cleared at once.
    /// </summary>
    private IEnumerator MoveAndZoomToInner(Vector3? targetPos, float? targetZoom, bool canSkip)
    {
        if (this.IsWorking) LogUtils.Wtf();
        this.IsWorking = true;
        float workingTime = 0;
        bool workingPos = targetPos != null;
        Vector3 startPos = this.CachedTransform.position;
        bool workingZoom = targetZoom != null;
        float startZoom = this.Zoom;
        while (workingPos || workingZoom)
        {
            // Waits one frame first, so the first step is applied on the next frame rather than
            // during the call.
            yield return null;
            // Skipping stops the camera where it is, between start and target, and still clears
            // IsWorking.
            if (canSkip && Game.IsSkip)
            {
                break;
            }
            workingTime += Game.Time.DeltaTime;
            // The factor doubles the elapsed game time and Lerp clamps it to 1, so a full
            // animation takes 0.5 seconds of Game.Time; after 0.25 s the camera is halfway.
            float time01 = workingTime * 2.0f;
            if (workingPos)
            {
                this.ForceSetInner(Vector3.Lerp(startPos, targetPos.Value, time01));
                // A target outside the map is clamped, so the position is checked against the
                // clamped target.
                if (Vector3.Distance(this.CachedTransform.position, this.GetClamp(targetPos.Value)) < 0.01f)
                {
                    // Snaps to the exact target; ForceSetInner clamps it again, so an out-of-map
                    // target ends at the map edge.
                    this.ForceSetInner(targetPos.Value);
                    workingPos = false;
                }
            }
            if (workingZoom)
            {
                this.ForceSetInner(Mathf.Lerp(startZoom, targetZoom.Value, time01));
                // The same applies to zoom: it is checked against the target clamped to
                // ZoomMin..ZoomMax.
                if (Mathf.Abs(this.Zoom - this.GetClamp(targetZoom.Value)) < 0.01f)
                {
                    this.ForceSetInner(targetZoom.Value);
                    workingZoom = false;
                }
            }
        }
        this.IsWorking = false;
        yield break;
    }

    /// <summary>
    /// Zoom listeners are invoked on every call, even when the clamped value equals the current
    /// size.
    /// </summary>
    private void ForceSetInner(float zoom)
    {
        float clamp = this.GetClamp(zoom);
        this.CachedCamera.orthographicSize = clamp;
        this._debugZoom = clamp;
        this._zoomCallbackHelper.Invoke();
    }
    /// <summary>
    /// Position writes do not notify the zoom listeners.
    /// </summary>
    private void ForceSetInner(Vector3 position)
    {
        Vector3 clamp = this.GetClamp(position);
        this.CachedTransform.position = clamp;
        this._debugPosition = clamp;
    }
}
