// Stand-in for Unity's UnityEngine.Object: name, Instantiate, Destroy at the end of the frame,
// DontDestroyOnLoad, FindObjectsOfType, and "== null" once destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // Unity's fake null: a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, position, rotation); }
        internal Object CloneAsset() { var copy = (Object)MemberwiseClone(); copy.name = name + "(Clone)"; return copy; }

        public static void Destroy(Object obj) { if (obj != null) EngineHost.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keep = true;
        }

        // Like Unity: only components and objects that are active in the hierarchy.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in EngineHost.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) result.Add(g);
                foreach (var c in go.components) if (c is T t && !c.destroyed) result.Add(t);
            }
            return result.ToArray();
        }
    }
}
