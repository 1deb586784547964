// Stand-in for Unity's Transform and RectTransform (no rendering): a real hierarchy with local
// position, rotation and scale; world values are computed through the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.ActiveChanged(gameObject, wasActive);
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Normalize(value); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? Normalize(value) : Quaternion.Inverse(_parent.rotation) * Normalize(value); }
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, unlike Unity, which takes the scale
        /// out of the world matrix. A child turned 90 degrees about z under a parent scaled (2, 1,
        /// 1) gives (2, 1, 1) here but (1, 2, 1) in Unity.
        /// </summary>
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(_localRotation) * ((_parent == null ? point : _parent.InverseTransformPoint(point)) - _localPosition);
            return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
        }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) _localRotation = _localRotation * q;
            else rotation = q * rotation;
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // As the engine does with a rotation it is given: made unit length, a zero one the identity.
        private static Quaternion Normalize(Quaternion q)
        {
            float m = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        // Cloning copies the local values (value-typed fields) of this transform.
        internal void CopyLocal(Transform from)
        {
            _localPosition = from._localPosition;
            _localRotation = from._localRotation;
            _localScale = from._localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Anchors joined and the pivot centred, as the game's views are: the size is sizeDelta.
        public Rect rect { get { var s = sizeDelta; return new Rect(-0.5f * s.x, -0.5f * s.y, s.x, s.y); } }

        /// <summary>
        /// Writes size straight into sizeDelta, which is what Unity gives only with joined anchors,
        /// since Unity also subtracts the parent's size times the anchor spread.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size; else s.y = size;
            sizeDelta = s;
        }

        internal void CopyRect(RectTransform from) { sizeDelta = from.sizeDelta; }
    }
}
