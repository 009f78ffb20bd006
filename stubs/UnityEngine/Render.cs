// Stand-in for UnityEngine's rendering types: cameras with real projection math, renderers with the visibility rule, and data-only materials, meshes, textures, GUI and gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        public float fov { get => fieldOfView; set => fieldOfView = value; }
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Live<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera mainCamera => main;

        // View space: x right, y up, z forward along the camera's look direction; screen z is that forward distance.
        float HalfHeight(float z) => Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3((v.x / (h * aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var v = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(p, p - transform.position);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        [NonSerialized] bool visible;

        public bool isVisible => visible;
        /// <summary>
        /// The box here is the object's position and world scale, unlike Unity, which uses the
        /// rendered mesh's world extent.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        /// <summary>
        /// Unlike Unity, reading material returns the shared instance without making a copy for
        /// this renderer, so a change to it reaches every renderer that shares it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }

        // Visible while in front of Camera.main within its far clip distance.
        internal static void EngineVisibilityStep()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 p = cam.transform.position, f = cam.transform.forward;
            foreach (Renderer r in Engine.Live<Renderer>())
            {
                if (r == null || !r.enabled || !r.gameObject.activeInHierarchy) continue;
                float d = Vector3.Dot(r.bounds.center - p, f);
                bool now = d > 0f && d <= cam.farClipPlane;
                if (now == r.visible) continue;
                r.visible = now;
                r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public void RecalculateBounds()
        {
            bounds = new Bounds();
            if (vertices.Length == 0) return;
            bounds = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) bounds.Encapsulate(v);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader here, created on first request and reused afterwards, unlike
            // Unity, which returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    // JSON: { "name", "shader", "mainTexture", "color" }.
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => SetColor("_Color", value); }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        // Reads the size from a PNG's IHDR and keeps the PNG's bytes (up to IEND); anything else leaves Unity's 8x8 placeholder.
        public bool LoadImage(byte[] data)
        {
            png = null;
            if (data == null || data.Length < 24 || BE(data, 0) != unchecked((int)0x89504E47) || Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
            {
                width = height = 8;
                return false;
            }
            width = BE(data, 16);
            height = BE(data, 20);
            int p = 8;
            while (p + 12 <= data.Length)
            {
                int n = BE(data, p);
                if (n < 0 || n > data.Length) break;
                bool end = Encoding.ASCII.GetString(data, p + 4, 4) == "IEND";
                p += 12 + n;
                if (end) break;
            }
            png = data[..Math.Min(p, data.Length)];
            return true;
        }

        // The loaded PNG, or a blank RGBA PNG of this size.
        public byte[] EncodeToPNG()
        {
            if (png != null) return (byte[])png.Clone();
            var raw = new byte[(width * 4 + 1) * height];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var ihdr = new byte[13];
            Put(ihdr, 0, width);
            Put(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            var s = new MemoryStream();
            s.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(s, "IHDR", ihdr);
            Chunk(s, "IDAT", z.ToArray());
            Chunk(s, "IEND", new byte[0]);
            return s.ToArray();
        }

        static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            Put(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = ~0u;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            Put(b, b.Length - 4, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static float fogDensity = 0.01f;
        public static Material skybox;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float startSize = 1f;
        public float startLifetime = 5f;
        public Color startColor = Color.white;
        [NonSerialized] bool playing;

        public bool isPlaying => playing;
        /// <summary>
        /// Only sets the flag. Nothing is emitted or simulated, unlike Unity.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        internal override void EngineOnEnable() { if (playOnAwake) Play(); }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    // OnGUI runs once a frame after LateUpdate; drawing does nothing.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) { }
    }

    // OnDrawGizmos is never called here, so drawing does nothing.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always 2048 here, where Unity reports the device's memory.
        /// </summary>
        public static int systemMemorySize => 2048;
    }
}
