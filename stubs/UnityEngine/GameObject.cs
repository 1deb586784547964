// Stand-in for Unity's UnityEngine.GameObject: components, hierarchy activation, primitives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Cube is defined here; Unity's enum also has Sphere, Capsule, Cylinder, Plane and Quad.
    /// </summary>
    public enum PrimitiveType { Cube = 3 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;   // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas Unity gives a plain
            // Transform to objects created this way.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.gameObjects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            return Attach(type);
        }

        // Adds without RequireComponent (cloning adds every component itself).
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in components) if (c is T t) r.Add(t); return r.ToArray(); }

        // Like Unity: objects inactive in the hierarchy are skipped.
        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            Collect(this, r);
            return r.ToArray();
        }
        private static void Collect<T>(GameObject go, List<T> r)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t) r.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, r);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Unity's CreatePrimitive also adds a collider of the matching shape, a BoxCollider
            // for a cube; this stub adds only the mesh filter and renderer.
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>().material = new Material { name = "Default-Material" };
            return go;
        }
    }
}
