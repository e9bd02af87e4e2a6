// Stand-in for Unity's engine (UnityEngine): the plain parts. Materials, textures, meshes, renderers, lights,
// cameras, sound, animation, particles, rigidbodies and colliders hold the values the game sets and reads;
// nothing is drawn or heard. Textures decode and encode real PNG/JPEG through StbImageSharp/StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the values the game sets on materials, textures, meshes, renderers and components and
    /// hands them back. Shader.Find gives a new Shader for any name, where Unity returns null for a
    /// shader it cannot find.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
        }
        public Material(string name) { this.name = name; }
        internal override Object Clone() => new Material(this);

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color value) => colors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0f;
        public void SetFloat(string property, float value) => floats[property] = value;
        public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
        public void SetTexture(string property, Texture value) => textures[property] = value;
        /// <summary>
        /// This is true only for properties set on this material, while Unity asks whether the
        /// shader declares the property.
        /// </summary>
        public bool HasProperty(string property) => colors.ContainsKey(property) || floats.ContainsKey(property) || textures.ContainsKey(property);
        /// <summary>
        /// Keywords are dropped here, while Unity turns them on or off in the shader.
        /// </summary>
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    // Pixels are kept bottom row first, as Unity keeps them.
    public class Texture2D : Texture
    {
        internal Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipChain arguments are ignored, and pixels are always held as Color32.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }
        internal override Object Clone()
        {
            Texture2D t = (Texture2D)MemberwiseClone();
            t.pixels = (Color32[])pixels.Clone();
            return t;
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) { if (colors.Length == pixels.Length) Array.Copy(colors, pixels, pixels.Length); }
        public Color[] GetPixels() => Array.ConvertAll(pixels, c => (Color)c);
        public void SetPixels(Color[] colors) { if (colors.Length == pixels.Length) pixels = Array.ConvertAll(colors, c => (Color32)c); }
        /// <summary>
        /// Coordinates outside the texture are always clamped, whatever wrapMode says, where Unity
        /// repeats them when wrapMode is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Apply does nothing here, while Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Reinitialize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
            return true;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            tex.Reinitialize(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int i = ((img.Height - 1 - y) * img.Width + x) * 4;
                    tex.pixels[y * img.Width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            byte[] raw = new byte[tex.width * tex.height * 4];
            for (int y = 0; y < tex.height; y++)
                for (int x = 0; x < tex.width; x++)
                {
                    Color32 c = tex.pixels[y * tex.width + x];
                    int i = ((tex.height - 1 - y) * tex.width + x) * 4;
                    raw[i] = c.r; raw[i + 1] = c.g; raw[i + 2] = c.b; raw[i + 3] = c.a;
                }
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(raw, tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Font : Object { }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        /// <summary>
        /// triangles and normals are public fields that Clone leaves shared between both meshes,
        /// while Unity's getters hand out copies.
        /// </summary>
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public int vertexCount => verts.Length;
        internal override Object Clone()
        {
            Mesh m = (Mesh)MemberwiseClone();
            m.verts = (Vector3[])verts.Clone();
            return m;
        }
        /// <summary>
        /// These do nothing, so normals stays whatever was last assigned, unlike Unity, which works
        /// them out from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh instance;

        // The filter's own copy, made on first use as Unity does, so edits don't reach the shared asset.
        public Mesh mesh
        {
            get
            {
                if (instance == null && sharedMesh != null) { instance = (Mesh)Instantiate(sharedMesh); instance.name = sharedMesh.name + " Instance"; sharedMesh = instance; }
                return instance ?? sharedMesh;
            }
            set { instance = value; sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        bool instanced;
        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        // The renderer's own copies, made on first use as Unity does.
        public Material[] materials
        {
            // This returns the stored array itself, so writing into it changes the renderer, while
            // Unity returns a new array each time.
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        if (sharedMaterials[i] != null) { Material m = new Material(sharedMaterials[i]); m.name += " (Instance)"; sharedMaterials[i] = m; }
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum LightShadows { None, Hard, Soft }
    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public LightShadows shadows;
        public LightType type = LightType.Point;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>
        /// main is a plain field left null until set, while Unity looks up the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float h = Mathf.Abs(local.z) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            if (h < 1e-6f) h = 1e-6f;
            return new Vector3(local.x / (h * aspect) / 2f + 0.5f, local.y / h / 2f + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = Mathf.Abs(v.z) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z));
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake;
        public bool mute;
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;

        /// <summary>
        /// isPlaying stays true after the clip's length has passed, even without loop, unlike
        /// Unity, where a clip that does not loop stops at its end.
        /// </summary>
        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] float startedAt = -1f;
        public bool Play() { startedAt = Time.time; return clip != null; }
        public bool isPlaying => startedAt >= 0 && clip != null && Time.time - startedAt < clip.length;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    // Keeps velocity, drag and mass; forces change the velocity and each fixed step moves the body by it.
    // There is no collision engine: contacts come from the host as trigger messages.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * dt; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;

        /// <summary>
        /// Gravity is never added to velocity, so useGravity only decides whether the ground clamp
        /// below applies, while Unity pulls bodies down by Physics.gravity on each step.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            Vector3 p = transform.position + velocity * dt;
            // No collision engine: the ground is the plane y = 0, and a body falling onto it stays there.
            if (useGravity && p.y < 0f && transform.position.y >= 0f) { p.y = 0f; velocity.y = 0f; }
            transform.position = p;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f; public float height = 2f; }
    public class MeshCollider : Collider { public Mesh sharedMesh; }

    public static class QualitySettings
    {
        static int level;
        public static Rendering.RenderPipelineAsset renderPipeline;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogDensity = 0.01f;
        public static Color fogColor = Color.grey;
        public static float ambientIntensity = 1f;
    }

    // Editor drawing only; nothing to do outside the editor.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    public class RenderPipelineAsset : Object { }
}

namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        public float shadowDistance = 50f;
    }
}
