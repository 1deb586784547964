// Stand-in for Unity's Resources and asset types (no rendering, no sound): TextAsset from files
// under Assets/_Won/Resources, prefabs from the start's builders, blank art placeholders; meshes,
// textures, materials, renderers and physics components hold their values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return (Object)EngineHost.GetPrefab(path) ?? LoadText(path); }

        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            if (type == typeof(GameObject)) return EngineHost.GetPrefab(path) as T;
            if (type == typeof(TextAsset)) return LoadText(path) as T;
            if (type == typeof(Object)) return Load(path) as T;
            // Component types always load as null here, whereas Unity returns that component of
            // the prefab at the path.
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            // Art: a blank placeholder named like the asset, the same object for each load.
            if (!placeholders.TryGetValue((path, type), out var asset))
            {
                // Unity returns null when nothing exists at the path. Here a blank instance is
                // made even then.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                placeholders[(path, type)] = asset;
            }
            return (T)asset;
        }

        private static TextAsset LoadText(string path)
        {
            string file = Path.Combine(Application.dataPath, "_Won", "Resources", path);
            foreach (var ext in new[] { ".bytes", ".txt" })
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
            return null;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
        public string text { get { using (var r = new StreamReader(new MemoryStream(bytes), true)) return r.ReadToEnd(); } }
    }

    public class Texture : Object
    {
        // Placeholder art has a small blank size.
        public int width { get; protected set; } = 4;
        public int height { get; protected set; } = 4;
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    // Nothing is drawn, so pixels are not kept.
    public class Texture2D : Texture
    {
        private Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixels(Color[] colors) { }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }
        public Rect rect { get { return new Rect(0f, 0f, 4f, 4f); } }
    }

    public class Material : Object
    {
        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
        }

        // Each vertex gets the normalized sum of the normals of the triangles using it.
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] = n[a] + face;
                n[b] = n[b] + face;
                n[c] = n[c] + face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _mesh;
        /// <summary>
        /// Unity's getter first clones a shared mesh into its own instance. Here the stored mesh
        /// itself is returned, or a new empty one is made on first read.
        /// </summary>
        public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } set { _mesh = value; } }
    }

    public abstract class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public bool enabled { get; set; } = true;
        public Material material
        {
            // Unity's material getter makes and returns a copy of the first material. This one
            // returns the material itself, or null when there is none.
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }
        public Material[] materials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
    }

    public sealed class MeshRenderer : Renderer { }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16 }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    // Plays nothing; it only keeps its state.
    public sealed class AudioSource : Behaviour
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public struct LayerMask
    {
        public static string LayerToName(int layer)
        {
            switch (layer)
            {
                case 0: return "Default";
                case 1: return "TransparentFX";
                case 2: return "Ignore Raycast";
                case 4: return "Water";
                case 5: return "UI";
                default: return string.Empty;
            }
        }
    }
}
