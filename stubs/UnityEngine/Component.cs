// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lookups through the GameObject,
// enabled with OnEnable/OnDisable, coroutines. Engine messages are sent by EngineHost.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        // Legacy shortcuts of Unity 4.
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool enableSent;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value) EngineHost.Wake(this); else EngineHost.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object, but this starts it
            // whatever the object's state.
            var c = new Coroutine(this, routine);
            EngineHost.coroutines.Add(c);
            c.Resume();
            return c;
        }
    }
}
