// Stand-in for the RageSpline spline renderer: a MonoBehaviour holding its points and outline settings; it draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
    public enum Outline { None, Loop, Free }

    private struct SplinePoint
    {
        public Vector3 Position, InCtrl, OutCtrl;
    }

    private readonly List<SplinePoint> _points = new List<SplinePoint>();

    public Outline OutlineType { get; private set; }
    public Color32 OutlineColor1 { get; private set; }
    public Color32 OutlineColor2 { get; private set; }
    public float OutlineWidth { get; private set; }
    public float OutlineNormalOffset { get; private set; }

    public int GetPointCount()
    {
        return _points.Count;
    }

    public void AddPoint(int index, Vector3 position)
    {
        _points.Insert(index, new SplinePoint { Position = position });
    }

    public void RemovePoint(int index)
    {
        _points.RemoveAt(index);
    }

    public void SetPoint(int index, Vector3 position, Vector3 inCtrl, Vector3 outCtrl)
    {
        _points[index] = new SplinePoint { Position = position, InCtrl = inCtrl, OutCtrl = outCtrl };
    }

    public void SetOutline(Outline outline)
    {
        OutlineType = outline;
    }

    public void SetOutlineColor1(Color32 color)
    {
        OutlineColor1 = color;
    }

    public void SetOutlineColor2(Color32 color)
    {
        OutlineColor2 = color;
    }

    public void SetOutlineWidth(float width)
    {
        OutlineWidth = width;
    }

    public void SetOutlineNormalOffset(float offset)
    {
        OutlineNormalOffset = offset;
    }

    // No mesh is built: nothing is drawn.
    public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics) { }

    public void RefreshAllRageSplines() { }
}
