// Stand-in for the Unity player loop: the start (host/) registers scene and prefab builders, loads
// scenes and runs frames here; the game's code never calls it. Engine messages (Awake, Start,
// Update...) are called by name through reflection, private ones included, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<GameObject, string> prefabPaths = new Dictionary<GameObject, string>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Component> pending = new List<Component>();
        private static readonly List<Component> toFill = new List<Component>();
        private static int defer;
        private static bool fillMode;
        private static string pendingScene;
        private static bool quitSent;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        // Like Application.LoadLevel: the scene is loaded at the end of the frame.
        public static void LoadScene(string name) { pendingScene = name; }

        // True while a scene load is pending, a coroutine is still running or a Start is due.
        public static bool Busy { get { return pendingScene != null || coroutines.Any(c => !c.done) || Live().Any(m => !m.started); } }

        // Set by Application.Quit; the start stops after the frame that sends OnApplicationQuit.
        public static bool QuitRequested { get; internal set; }

        // The player going to the background (true) and back (false): OnApplicationPause.
        public static void SendPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void Frame()
        {
            Time.frameCount++;
            Time.timeExact += Time.deltaTime;
            StartPending();
            // Sent once per frame here; Unity sends FixedUpdate as many times as the fixed
            // timestep fits into the elapsed time, which can be zero times or several.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            // Sent once per frame here, while Unity calls OnGUI several times a frame, at least
            // once for layout and once for repaint, plus once for each input event.
            Broadcast("OnGUI");
            RunCoroutines(true);
            coroutines.RemoveAll(c => c.done);
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null) LoadPendingScene();
            gameObjects.RemoveAll(g => g.destroyed);
            if (QuitRequested && !quitSent) { quitSent = true; Broadcast("OnApplicationQuit"); PlayerPrefs.Save(); }
            Input.EndFrame();
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour m && !m.destroyed && m.enabled && m.awoken && go.activeInHierarchy) yield return m;
        }

        private static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var m in Live()) if (!m.started) { m.started = true; any = true; Send(m, "Start"); }
            }
        }

        private static void Broadcast(string message, object arg = null)
        {
            foreach (var m in Live()) if (m.started && FindMessage(m.GetType(), message) != null) Send(m, message, arg);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool earlier = c.yieldFrame < Time.frameCount;
                if (endOfFrame ? c.wait == Coroutine.Wait.EndOfFrame
                    : earlier && (c.wait == Coroutine.Wait.NextFrame || c.wait == Coroutine.Wait.Seconds && Time.timeExact >= c.resumeAt - 1e-6))
                    c.Resume();
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition
                        && (x.GetParameters().Length == 0 || x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(bool)));
            return messages[(type, name)] = m;
        }

        // Calls the message if the component has it; an exception is logged and the frame goes on.
        internal static void Send(Component c, string name, object arg = null)
        {
            var m = FindMessage(c.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg ?? false });
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // ---- creation, activation, Awake/OnEnable ----

        internal static void Added(Component c)
        {
            if (defer > 0) { pending.Add(c); if (fillMode) toFill.Add(c); }
            else Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (defer > 0 || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.enableSent && !c.destroyed && c.gameObject.activeInHierarchy) { b.enableSent = true; Send(c, "OnEnable"); }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Send(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive) SetTreeActive(go, now);
        }

        private static void SetTreeActive(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (active) Wake(c);
                else
                {
                    if (c is Behaviour b) Disable(b);
                    if (c is MonoBehaviour m) StopCoroutines(m);
                }
            }
            foreach (var child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) SetTreeActive(child.gameObject, active);
        }

        private static void StopCoroutines(MonoBehaviour m) { foreach (var c in coroutines) if (c.owner == m) c.Stop(); }

        // Runs a builder with Awake/OnEnable deferred; with fill, engine-typed fields are filled.
        private static void Deferred(Action build, bool fill)
        {
            bool oldFill = fillMode;
            defer++;
            fillMode = fill;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { defer--; fillMode = oldFill; }
            if (defer > 0) return;
            defer++;
            fillMode = true;
            for (int i = 0; i < toFill.Count; i++) Fill(toFill[i]);
            defer--;
            fillMode = false;
            var list = pending.ToArray();
            pending.Clear();
            toFill.Clear();
            foreach (var c in list)
                if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
            foreach (var c in list) Wake(c);
        }

        // Scene data stand-in: each null public or [SerializeField] field of an engine type gets a
        // new child object named after the field, holding that component.
        private static void Fill(Component c)
        {
            var stubs = typeof(Object).Assembly;
            if (c.GetType().Assembly == stubs) return;
            for (var t = c.GetType(); t.Assembly != stubs; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    bool isGo = ft == typeof(GameObject);
                    if (!isGo && !(typeof(Component).IsAssignableFrom(ft) && ft.Assembly == stubs && !ft.IsAbstract
                        && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))) continue;
                    if (f.GetValue(c) != null) continue;
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    f.SetValue(c, isGo ? child : (object)child.AddComponent(ft));
                }
            }
        }

        // ---- prefabs, Instantiate ----

        internal static GameObject GetPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var go) && go != null) return go;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            Deferred(() => { go = build(); go.SetActive(false); go.keep = true; }, true);
            prefabs[path] = go;
            prefabPaths[go] = path;
            return go;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            GameObject copy = null;
            // Unity copies the prefab object as it is now. Here a registered prefab is built again
            // by its builder, so changes made to the object that GetPrefab returned do not reach
            // the clone.
            if (prefabPaths.TryGetValue(srcGo, out var path))
            {
                // A prefab from the start: its builder runs again.
                Deferred(() => { copy = prefabBuilders[path](); Place(copy, position, rotation); }, true);
            }
            else
            {
                var map = new Dictionary<Object, Object>();
                Deferred(() => { copy = CloneTree(srcGo, null, map); Place(copy, position, rotation); CopyFields(map); }, false);
            }
            copy.name = srcGo.name + "(Clone)";
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        private static void Place(GameObject go, Vector3? position, Quaternion? rotation)
        {
            if (position.HasValue) go.transform.position = position.Value;
            if (rotation.HasValue) go.transform.rotation = rotation.Value;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            ((RectTransform)go.transform).CopyRect((RectTransform)src.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in src.components) if (!(c is Transform)) map[c] = go.Attach(c.GetType());
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Copies what Unity serializes (all fields of engine types), mapping references inside the copy.
        private static void CopyFields(Dictionary<Object, Object> map)
        {
            var stubs = typeof(Object).Assembly;
            foreach (var pair in map)
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                var dst = (Component)pair.Value;
                if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
                for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    bool engine = t.Assembly == stubs;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        object v = f.GetValue(src);
                        if (v is Object o) v = map.TryGetValue(o, out var mapped) ? mapped : o;
                        else if (v is IList list && !(v is Array && ((Array)v).Rank > 1))
                        {
                            var copy = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                            for (int i = 0; i < list.Count; i++)
                            {
                                object e = list[i] is Object eo && map.TryGetValue(eo, out var me) ? me : list[i];
                                if (copy is Array) copy[i] = e; else copy.Add(e);
                            }
                            v = copy;
                        }
                        else if (v != null && !(v is string) && !f.FieldType.IsValueType && engine) continue;
                        // Unity copies nested serializable class values as new objects. Here any
                        // other reference, such as a non-engine class instance or a dictionary,
                        // and any such element of a list, is set as is, so the clone and the
                        // source share that object.
                        f.SetValue(dst, v);
                    }
                }
            }
        }

        // ---- destroy, scenes ----

        internal static void QueueDestroy(Object o) { toDestroy.Add(o); }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) SetTreeActive(go, false);
                DestroyTree(go);
                go.transform.SetParent(null, false);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour m) StopCoroutines(m);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) StopCoroutines(m);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            Deferred(build, true);
        }
    }
}
