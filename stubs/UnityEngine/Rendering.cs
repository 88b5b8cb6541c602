// Stand-in for the engine (UnityEngine): textures with real pixels, materials, meshes, renderers,
// cameras and ray casts. Nothing is drawn: the screen holds blank pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) { Allocate(width, height); }
        /// <summary>
        /// Format and mip flag are ignored: every texture keeps RGBA pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        void Allocate(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }

        internal override Object CloneObject() { var t = (Texture2D)base.CloneObject(); t.pixels = (Color32[])pixels.Clone(); return t; }

        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public Color[] GetPixels() => pixels.Select(p => (Color)p).ToArray();
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i]; }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, pixels, pixels.Length);
        /// <summary>
        /// Does nothing here; Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { Allocate(w, h); return true; }

        // The renderer is not rebuilt: the screen holds blank pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    pixels[(y + destY) * width + x + destX] = new Color32(0, 0, 0, 255);
        }

        // PNG rows run top down, texture rows bottom up.
        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            return png.Save();
        }

        /// <summary>
        /// Only PNG data is read here, unlike Unity, which also reads JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            Allocate(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here, unlike Unity, whose sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class Font : Object { }

    public class Shader : Object { }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        Dictionary<string, string> tags = new Dictionary<string, string>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; }
        internal override Object CloneObject()
        {
            var m = (Material)MemberwiseClone();
            m.textures = new Dictionary<string, Texture>(textures); m.colors = new Dictionary<string, Color>(colors);
            m.offsets = new Dictionary<string, Vector2>(offsets); m.scales = new Dictionary<string, Vector2>(scales);
            m.tags = new Dictionary<string, string>(tags);
            return m;
        }

        public void SetTexture(string property, Texture tex) => textures[property] = tex;
        public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
        public void SetColor(string property, Color c) => colors[property] = c;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetTextureOffset(string property, Vector2 v) => offsets[property] = v;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureScale(string property, Vector2 v) => scales[property] = v;
        public Vector2 GetTextureScale(string property) => scales.TryGetValue(property, out Vector2 v) ? v : new Vector2(1, 1);
        public void SetOverrideTag(string tag, string value) => tags[tag] = value;
        /// <summary>
        /// Only tags set by SetOverrideTag are found and searchFallbacks is ignored, unlike Unity,
        /// which also reads the shader's tags.
        /// </summary>
        public string GetTag(string tag, bool searchFallbacks) => tags.TryGetValue(tag, out string v) ? v : "";
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector4[] tans = new Vector4[0];
        int[] tris = new int[0];
        Vector2[] uvs = new Vector2[0];
        Color32[] cols = new Color32[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])tans.Clone(); } set { tans = (Vector4[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])value.Clone(); } }
        internal Vector3[] V => verts;
        internal int[] T => tris;
        internal Vector2[] UV => uvs;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        /// <summary>
        /// Both name the same mesh here, unlike Unity, where reading mesh the first time gives the
        /// filter its own copy.
        /// </summary>
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool owned;
        public bool enabled = true;
        public Material[] sharedMaterials { get { return mats; } set { mats = value; owned = false; } }
        public Material sharedMaterial { get { return mats.FirstOrDefault(); } set { mats = new[] { value }; owned = false; } }
        // The first use gives this renderer its own copies.
        public Material[] materials
        {
            get { if (!owned) { mats = mats.Select(m => m == null ? null : Instantiate(m)).ToArray(); owned = true; } return (Material[])mats.Clone(); }
            set { sharedMaterials = (Material[])value.Clone(); }
        }
        public Material material { get { return materials.FirstOrDefault(); } set { sharedMaterial = value; } }
        internal override Component CopyComponent() { var r = (Renderer)base.CopyComponent(); r.owned = false; return r; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0;
        /// <summary>
        /// Copies the shared vertices and tangents unchanged, unlike Unity, which applies the
        /// blend-shape weights and bones.
        /// </summary>
        public void BakeMesh(Mesh mesh) { mesh.vertices = sharedMesh.vertices; mesh.tangents = sharedMesh.tangents; }
        internal override Component CopyComponent() { var r = (SkinnedMeshRenderer)base.CopyComponent(); r.weights = new Dictionary<int, float>(weights); return r; }
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Always two points here, unlike Unity, where positionCount sets how many there are.
        /// </summary>
        public readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Cast(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (sharedMesh == null) return false;
            Vector3[] w = sharedMesh.V.Select(v => transform.TransformPoint(v)).ToArray();
            int[] t = sharedMesh.T;
            Vector2[] uv = sharedMesh.UV;
            bool any = false;
            // Back faces count as hits, unlike Unity, whose mesh colliders by default report only
            // front faces to ray casts.
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                // Moller-Trumbore, both faces.
                Vector3 a = w[t[i]], e1 = w[t[i + 1]] - a, e2 = w[t[i + 2]] - a;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-9f) continue;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(ray.direction, q) / det;
                if (v < 0 || u + v > 1) continue;
                float d = Vector3.Dot(e2, q) / det;
                if (d < 0 || (any && d >= hit.distance)) continue;
                any = true;
                hit.distance = d;
                hit.point = ray.GetPoint(d);
                hit.triangleIndex = i / 3;
                hit.collider = this;
                if (uv.Length > t[i + 2])
                {
                    Vector2 c = uv[t[i]] * (1 - u - v) + uv[t[i + 1]] * u + uv[t[i + 2]] * v;
                    hit.textureCoord = c;
                }
            }
            return any;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// A ray starting inside the box hits it at the ray's origin here, unlike Unity, where ray
        /// casts ignore colliders that contain their start.
        /// </summary>
        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tMin = 0, tMax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 }, hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int k = 0; k < 3; k++)
            {
                if (Math.Abs(ds[k]) < 1e-9f) { if (os[k] < lo[k] || os[k] > hi[k]) return false; continue; }
                float t1 = (lo[k] - os[k]) / ds[k], t2 = (hi[k] - os[k]) / ds[k];
                tMin = Math.Max(tMin, Math.Min(t1, t2)); tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            hit.point = transform.TransformPoint(o + d * tMin);
            hit.distance = Vector3.Distance(ray.origin, hit.point);
            hit.collider = this;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public int triangleIndex;
        public Vector2 textureCoord;
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest hit among the enabled colliders of active objects on the masked layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool any = false;
            foreach (Collider c in Engine.components.OfType<Collider>().ToArray())
            {
                if (!c.enabled || c.destroyed || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.Cast(ray, out RaycastHit h) && h.distance <= maxDistance && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        float TanY => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => Screen.width / (float)Screen.height;

        /// <summary>
        /// The ray starts at the camera's position, unlike Unity, where it starts on the near clip
        /// plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((2 * p.x / Screen.width - 1) * TanY * Aspect, (2 * p.y / Screen.height - 1) * TanY, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var local = new Vector3((2 * p.x / Screen.width - 1) * TanY * Aspect * p.z, (2 * p.y / Screen.height - 1) * TanY * p.z, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((l.x / (l.z * TanY * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanY) + 1) / 2 * Screen.height, l.z);
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Hermite between keys with the keys' tangents, clamped outside the first and last key.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (time > keys[i + 1].time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        internal readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
            curves.Add((relativePath, type, propertyName, curve));
        }
    }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1, normalizedTime;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
        public string playing;
        // Host side: the scene names the clips.
        public void AddClip(string clipName) => clips[clipName] = new AnimationState { name = clipName };
        public AnimationState this[string clipName] => clips.TryGetValue(clipName, out AnimationState s) ? s : null;
        /// <summary>
        /// Play only records the name here: no curve is applied and no time passes, unlike Unity,
        /// which animates the clip.
        /// </summary>
        public bool Play(string clipName) { if (!clips.ContainsKey(clipName)) return false; playing = clipName; return true; }
        public void Stop(string clipName) { if (playing == clipName) playing = null; }
        internal override Component CopyComponent()
        {
            var a = (Animation)base.CopyComponent();
            a.clips = clips.ToDictionary(p => p.Key, p => new AnimationState { name = p.Key, time = p.Value.time, speed = p.Value.speed, normalizedTime = p.Value.normalizedTime });
            return a;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // Host side: the triggers set, in order.
        public List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetTrigger(string name) => triggers.Add(name);
        internal override Component CopyComponent() { var a = (Animator)base.CopyComponent(); a.bools = new Dictionary<string, bool>(bools); a.triggers = new List<string>(triggers); return a; }
    }

    public class AudioSource : Behaviour
    {
        // Host side: how often it played.
        public int played;
        public void Play() => played++;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
        public Material material = new Material((Shader)null);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
