// Stand-in for the Unity engine's cameras, renderers and assets: Camera, Renderer, SpriteRenderer, Sprite, Texture2D,
// Material, Shader, RenderTexture, Font, Light and Canvas. Plain: nothing is drawn; cameras map points for an
// orthographic view, renderers keep their values and bounds, textures keep their pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>
        /// Always the fixed screen size here (1366 by 768, about 1.78) and read-only, unlike Unity,
        /// whose aspect can be set on the camera.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera current { get; internal set; }
        public static void SetupCurrent(Camera cur) => current = cur;

        /// <summary>
        /// Maps as an unrotated orthographic camera whatever orthographic holds, ignoring rotation
        /// and clip planes, unlike Unity, which uses the camera's real projection, perspective
        /// included.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
        }

        /// <summary>
        /// Visibility here is only this x-y rectangle around the main camera, unlike Unity, where a
        /// renderer counts as visible to any camera that draws it.
        /// </summary>
        internal bool Sees(Bounds b)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
        }
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; } = new Material((Shader)null);
        /// <summary>This renderer's own copy of its shared material, made on first use.</summary>
        public Material material { get => instance ??= new Material(sharedMaterial); set => instance = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>Enabled, with a sprite, and inside the main camera's view.</summary>
        public bool isVisible => enabled && HasSomething && Camera.main is Camera c && c.Sees(bounds);
        internal virtual bool HasSomething => true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        internal override bool HasSomething => sprite != null;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds s = sprite.bounds;
                var corners = new[] { s.min, new Vector3(s.max.x, s.min.y), s.max, new Vector3(s.min.x, s.max.y) }.Select(p => transform.TransformPoint(p)).ToList();
                Vector3 min = new Vector3(corners.Min(p => p.x), corners.Min(p => p.y), transform.position.z);
                Vector3 max = new Vector3(corners.Max(p => p.x), corners.Max(p => p.y), transform.position.z);
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        Vector2 pivotPixels;

        /// <summary>The pivot is given as a fraction of the rectangle, as the engine takes it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture?.name ?? "" };

        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivotPixels.x) / pixelsPerUnit, (rect.height / 2 - pivotPixels.y) / pixelsPerUnit, 0),
                                           new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Pixels start white; reads outside the texture clamp to its edge.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }
        /// <summary>
        /// Format and mip chain are ignored here; the texture keeps plain colours either way.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object { }

    /// <summary>Keeps its colour and the named values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            values = new Dictionary<string, object>(source.values);
        }
        public void SetTextureOffset(string name, Vector2 offset) => values[name + "_ST"] = offset;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector4)v : default;
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material((Shader)null);
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
