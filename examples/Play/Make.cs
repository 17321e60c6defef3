/*
 * Creates objects and adds components in one call each. Every component goes through Add, so its
 * values come from the setup action. Object creates and places things in world coordinates.
 * Sprite, Box, Body, Text and Music build on Add, and Block combines Object, Sprite and Box into a
 * level piece on a layer. The layer indices are looked up once and shared by every builder.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>Small builders for scene objects: blank sprites, colliders, bodies, UI elements.</summary>
    public static class Make
    {
        /// <summary>
        /// Looked up once by name; any Block without a layer goes on Ground.
        /// </summary>
        public static readonly int Ground = LayerMask.NameToLayer("Ground");
        public static readonly int Hazards = LayerMask.NameToLayer("Hazards");
        public static readonly int Enemies = LayerMask.NameToLayer("Enemies");

        public static GameObject Object(string name, float x, float y, Transform parent = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent);
            // The parent is set first, then the position. The position is in world space, so x and
            // y are world coordinates whatever the parent.
            g.transform.position = new Vector3(x, y, 0);
            return g;
        }

        /// <summary>A component whose values are set before its Awake, as the scene file would set them.</summary>
        public static T Add<T>(GameObject g, Action<T> setup = null) where T : Component => Host.AddComponent(g, setup);

        /// <summary>A blank white sprite of the given size in world units.</summary>
        public static UnityEngine.Sprite Blank(float width, float height)
        {
            // Uses 8 pixels per world unit, with at least 1 pixel. Pixels per unit is the pixel
            // width divided by width, so the sprite is exactly width wide while its height follows
            // its own rounded pixel count. For example, 2 by 0.6 gives 16 by 5 pixels at 8 per
            // unit, which is 0.625 high.
            Texture2D tex = new Texture2D(Math.Max(1, (int)Math.Round(width * 8)), Math.Max(1, (int)Math.Round(height * 8)));
            return UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), tex.width / width);
        }

        /// <summary>
        /// The colour is white with the given alpha.
        /// </summary>
        public static SpriteRenderer Sprite(GameObject g, float width, float height, bool enabled = true, float alpha = 1)
            => Add<SpriteRenderer>(g, r => { r.sprite = Blank(width, height); r.enabled = enabled; r.color = new Color(1, 1, 1, alpha); });

        public static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false, float offsetX = 0, float offsetY = 0, bool enabled = true)
            => Add<BoxCollider2D>(g, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; c.offset = new Vector2(offsetX, offsetY); c.enabled = enabled; });

        public static Rigidbody2D Body(GameObject g, float gravityScale = 1, bool kinematic = false)
            => Add<Rigidbody2D>(g, r => { r.gravityScale = gravityScale; r.isKinematic = kinematic; });

        /// <summary>A solid block between x0 and x1, from bottom to top.</summary>
        public static GameObject Block(string name, float x0, float x1, float bottom, float top, Transform parent, int layer = -1, string tag = null)
        {
            // Centre and size come from the edges: Floor1 (-8 to 16, 2 to 4) becomes a 24 by 2
            // block centred at (4, 3).
            GameObject g = Object(name, (x0 + x1) / 2, (bottom + top) / 2, parent);
            // Any negative layer, including the default -1, means Ground.
            g.layer = layer < 0 ? Ground : layer;
            if (tag != null) g.tag = tag;
            Sprite(g, x1 - x0, top - bottom);
            Box(g, x1 - x0, top - bottom);
            return g;
        }

        public static Text Text(GameObject g, string text, bool enabled = true)
            => Add<Text>(g, t => { t.text = text; t.enabled = enabled; });

        public static GameObject Camera(float x, float y, float z = -10)
        {
            GameObject g = new GameObject("MainCamera") { tag = "MainCamera" };
            g.transform.position = new Vector3(x, y, z);
            Add<Camera>(g);
            return g;
        }

        public static AudioSource Music(GameObject g, float volume, bool play = true)
        {
            // 480000 samples at 8000 Hz make a silent, looping, mono clip 60 seconds long, named
            // after the object.
            AudioSource a = Add<AudioSource>(g, s => { s.clip = AudioClip.Create(g.name, 8000 * 60, 1, 8000, false); s.loop = true; s.volume = volume; });
            if (play) a.Play();
            return a;
        }
    }
}
