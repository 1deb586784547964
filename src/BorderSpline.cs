/*
 * Drives a RageSpline component as a border outline. Awake caches the object, transform and
 * spline, so the other methods need Awake to have run first. UpdateBorderMesh resizes the spline's
 * point list to match the polygon and rewrites every point. The other methods change the outline
 * mode and colors, and RefreshSpline rebuilds the mesh after such changes.
 */
using UnityEngine;

public class BorderSpline : MonoBehaviour
{
    public GameObject CachedGameObject { get; private set; }
    public Transform CachedTransform { get; private set; }
    public RageSpline CachedRageSpline { get; private set; }

    private void Awake()
    {
        CachedGameObject = this.gameObject;
        CachedTransform = this.transform;
        CachedRageSpline = GetComponent<RageSpline>();
    }

    public void UpdateBorderMesh(Vector2[] polygon)
    {
        // Fewer than two points are rejected with an exception before the spline is touched.
        if (polygon.Length < 2)
        {
            throw new System.Exception();
        }

        SetPointCount(polygon.Length);
        for (int i = 0; i < polygon.Length; ++i)
        {
            CachedRageSpline.SetPoint(i, polygon[i], Vector3.zero, Vector3.zero);
        }
        CachedRageSpline.RefreshMesh(true, true, true);
    }

    public void ChangeOutlineToLoop()
    {
        CachedRageSpline.SetOutline(RageSpline.Outline.Loop);
    }

    public void ChangeOutlineToFree()
    {
        CachedRageSpline.SetOutline(RageSpline.Outline.Free);
    }

    public void SetOutlineColor1(Color32 color)
    {
        CachedRageSpline.SetOutlineColor1(color);
    }

    public void SetOutlineColor2(Color32 color)
    {
        CachedRageSpline.SetOutlineColor2(color);
    }

    public void RefreshSpline()
    {
        CachedRageSpline.RefreshMesh(true, true, false);
    }

    #region Helpers
    private void SetPointCount(int polygonCount)
    {
        // Points are removed from or added at the end only, so 5 points for a 3-point polygon
        // drops index 4 and then index 3; UpdateBorderMesh then overwrites the remaining points.
        if (CachedRageSpline.GetPointCount() > polygonCount)
        {
            while (CachedRageSpline.GetPointCount() > polygonCount)
            {
                CachedRageSpline.RemovePoint(CachedRageSpline.GetPointCount() - 1);
            }
        }
        else if (CachedRageSpline.GetPointCount() < polygonCount)
        {
            while (CachedRageSpline.GetPointCount() < polygonCount)
            {
                CachedRageSpline.AddPoint(CachedRageSpline.GetPointCount(), Vector3.zero);
            }
        }
    }
    #endregion
}
