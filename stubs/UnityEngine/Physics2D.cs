// Stand-in for the Unity engine's 2D physics: Rigidbody2D, the colliders, PlatformEffector2D, Collision2D,
// RaycastHit2D, LayerMask and Physics2D. Plain: bodies that are not kinematic fall and move by their velocity; such
// a body that overlaps a solid collider without one is pushed out and loses the speed into it (a one-way platform
// only from above); overlapping colliders get trigger or collision messages; casts are exact for boxes and points.
// No rotation from physics, no friction, no bounce, no forces between moving bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>The world outline: a convex polygon, or a circle when Radius is above 0.</summary>
        internal virtual Vector2[] Outline() => new Vector2[0];
        internal virtual float Radius => 0;

        public Bounds bounds
        {
            get
            {
                Vector2[] pts = Outline();
                float r = Radius;
                Vector2 min = new Vector2(pts.Min(p => p.x) - r, pts.Min(p => p.y) - r), max = new Vector2(pts.Max(p => p.x) + r, pts.Max(p => p.y) + r);
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2[] Outline()
        {
            Vector2 h = size / 2, o = offset;
            return new[] { o - h, o + new Vector2(h.x, -h.y), o + h, o + new Vector2(-h.x, h.y) }.Select(p => (Vector2)transform.TransformPoint(p)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2[] Outline() => new Vector2[] { transform.TransformPoint(offset) };
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2[] Outline() => points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
    }

    public class PlatformEffector2D : Behaviour
    {
        public bool useOneWay { get; set; } = true;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed table of names stands in for the project's layer settings, which Unity reads.
        /// Only these names map to an index here, and any other name gives -1, as in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "FallingPlatforms", "Enemies", "Hazards" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        /// <summary>Every layer but Ignore Raycast, as the engine's default query mask.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.01f;
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly Dictionary<(long, long), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(long, long), (Collider2D, Collider2D, bool)>();

        internal static void Reset()
        {
            ignoredLayers.Clear();
            contacts.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        /// <summary>Part of the project's settings: the host says which layers pass through each other.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }

        static bool LayersCollide(Collider2D a, Collider2D b) => !ignoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)));

        static List<Collider2D> ActiveColliders() => Engine.live.Where(g => g.activeInHierarchy && !g.isAsset)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        static bool Dynamic(Rigidbody2D r) => r != null && !r.isKinematic;

        // ---- the step ----

        internal static void Step(float dt)
        {
            var bodies = Engine.live.Where(g => g.activeInHierarchy && !g.isAsset).SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(r => !r.destroyed).ToList();
            var before = new Dictionary<Rigidbody2D, float>();
            foreach (Rigidbody2D r in bodies)
            {
                before[r] = Bottom(r);
                if (r.isKinematic) continue;
                r.velocity += gravity * r.gravityScale * dt;
                r.transform.position += (Vector3)(r.velocity * dt);
            }
            List<Collider2D> all = ActiveColliders();
            var owner = all.ToDictionary(c => c, c => c.attachedRigidbody);
            for (int pass = 0; pass < 3; pass++)
                foreach (Rigidbody2D r in bodies.Where(Dynamic))
                    foreach (Collider2D mine in all.Where(c => owner[c] == r && !c.isTrigger))
                        foreach (Collider2D other in all)
                            if (!other.isTrigger && !Dynamic(owner[other]) && owner[other] != r && LayersCollide(mine, other))
                                PushOut(r, mine, other, before[r]);
            Contacts(all, owner);
        }

        static float Bottom(Rigidbody2D r)
        {
            var cols = r.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
            return cols.Count == 0 ? r.transform.position.y : cols.Min(c => c.bounds.min.y);
        }

        static void PushOut(Rigidbody2D r, Collider2D mine, Collider2D other, float bottomBefore)
        {
            Bounds a = mine.bounds, b = other.bounds;
            if (a.min.x >= b.max.x || a.max.x <= b.min.x || a.min.y >= b.max.y || a.max.y <= b.min.y) return;
            float depth = Penetration(mine, other, out Vector2 n);
            if (depth <= 0) return;
            bool wasAbove = bottomBefore >= b.max.y - 0.05f && r.velocity.y <= 0;
            if (other.usedByEffector && other.GetComponent<PlatformEffector2D>() is PlatformEffector2D e && e.useOneWay && !wasAbove) return;
            if (wasAbove)
            {
                n = Vector2.up;
                depth = b.max.y - a.min.y;
            }
            r.transform.position += (Vector3)(n * depth);
            float into = Vector2.Dot(r.velocity, n);
            if (into < 0) r.velocity -= n * into;
        }

        static void Contacts(List<Collider2D> all, Dictionary<Collider2D, Rigidbody2D> owner)
        {
            var now = new Dictionary<(long, long), (Collider2D a, Collider2D b, bool trigger)>();
            var boxes = all.ToDictionary(c => c, c => c.bounds);
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = owner[a], rb = owner[b];
                    if ((ra == null && rb == null) || ra == rb || !LayersCollide(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
                    Bounds ba = boxes[a], bb = boxes[b];
                    if (ba.min.x > bb.max.x + Skin || ba.max.x < bb.min.x - Skin || ba.min.y > bb.max.y + Skin || ba.max.y < bb.min.y - Skin) continue;
                    if (Penetration(a, b, out _) > (trigger ? 0 : -Skin))
                        now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = a.id < b.id ? (a, b, trigger) : (b, a, trigger);
                }
            var old = new Dictionary<(long, long), (Collider2D a, Collider2D b, bool trigger)>(contacts);
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;
            foreach (var kv in old)
                if (!now.TryGetValue(kv.Key, out var c) || c.trigger != kv.Value.trigger)
                    if (!kv.Value.a.destroyed && !kv.Value.b.destroyed) Send(kv.Value, "Exit");
            foreach (var kv in now)
                Send(kv.Value, old.TryGetValue(kv.Key, out var c) && c.trigger == kv.Value.trigger ? "Stay" : "Enter");
        }

        static void Send((Collider2D a, Collider2D b, bool trigger) c, string phase)
        {
            if (c.trigger)
            {
                Engine.SendMessage(c.a.gameObject, "OnTrigger" + phase + "2D", c.b);
                Engine.SendMessage(c.b.gameObject, "OnTrigger" + phase + "2D", c.a);
            }
            else
            {
                Engine.SendMessage(c.a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = c.b, otherCollider = c.a });
                Engine.SendMessage(c.b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = c.a, otherCollider = c.b });
            }
        }

        // ---- separating axes ----

        static IEnumerable<Vector2> Axes(Vector2[] pts)
        {
            for (int i = 0; i < pts.Length && pts.Length > 1; i++)
            {
                Vector2 e = pts[(i + 1) % pts.Length] - pts[i];
                if (e.sqrMagnitude > 1e-12f) yield return new Vector2(-e.y, e.x).normalized;
            }
        }

        static void Project(Vector2[] pts, float r, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector2 p in pts)
            {
                float d = Vector2.Dot(p, axis);
                min = Math.Min(min, d - r);
                max = Math.Max(max, d + r);
            }
        }

        /// <summary>How deep a is in b (negative: apart), and the way to push a out.</summary>
        static float Penetration(Collider2D ca, Collider2D cb, out Vector2 normal)
        {
            Vector2[] a = ca.Outline(), b = cb.Outline();
            float ra = ca.Radius, rb = cb.Radius;
            var axes = Axes(a).Concat(Axes(b)).ToList();
            if (ra > 0 || rb > 0)
            {
                Vector2 centre = ra > 0 ? a[0] : b[0];
                Vector2[] others = ra > 0 ? b : a;
                Vector2 nearest = others.OrderBy(p => (p - centre).sqrMagnitude).First();
                if ((nearest - centre).sqrMagnitude > 1e-12f) axes.Add((nearest - centre).normalized);
                else if (axes.Count == 0) axes.Add(Vector2.up);
            }
            float best = float.MaxValue;
            normal = Vector2.up;
            foreach (Vector2 axis in axes)
            {
                Project(a, ra, axis, out float minA, out float maxA);
                Project(b, rb, axis, out float minB, out float maxB);
                float up = maxB - minA, down = maxA - minB;
                float d = Math.Min(up, down);
                if (d < best)
                {
                    best = d;
                    normal = up < down ? axis : -axis;
                }
            }
            return best;
        }

        // ---- casts ----

        /// <summary>The first time along the way at which the moving shape touches the collider, or -1.</summary>
        static float CastTime(Vector2[] shape, Vector2 dir, float distance, Collider2D target)
        {
            Vector2[] b = target.Outline();
            float r = target.Radius;
            // A circle target is replaced by the regular octagon drawn round it, with its vertices
            // at r / cos(22.5°), about 1.082 r. A ray sent straight along x at a circle of radius
            // 1 therefore stops about 0.082 short of the true surface, whereas Unity casts against
            // the circle itself.
            if (r > 0) b = Enumerable.Range(0, 8).Select(i => b[0] + new Vector2(Mathf.Cos(i * Mathf.PI / 4), Mathf.Sin(i * Mathf.PI / 4)) * (r / Mathf.Cos(Mathf.PI / 8))).ToArray();
            var axes = Axes(shape).Concat(Axes(b)).ToList();
            axes.Add(new Vector2(-dir.y, dir.x));
            float enter = 0, exit = distance;
            foreach (Vector2 axis in axes)
            {
                Project(shape, 0, axis, out float minA, out float maxA);
                Project(b, 0, axis, out float minB, out float maxB);
                float v = Vector2.Dot(dir, axis);
                if (Math.Abs(v) < 1e-9f)
                {
                    if (minA > maxB || maxA < minB) return -1;
                    continue;
                }
                float t1 = (minB - maxA) / v, t2 = (maxB - minA) / v;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
                if (enter > exit) return -1;
            }
            return enter;
        }

        static RaycastHit2D[] Cast(Vector2[] shape, Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                // Trigger colliders are never hit here, whereas Unity's casts do hit triggers
                // while Physics2D.queriesHitTriggers keeps its default of true.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = CastTime(shape, dir, distance, c);
                // The point is the origin moved t along the unit direction, which is the centre of
                // the cast box where it first touches. Unity gives that centre as centroid for a
                // BoxCast and puts point on the surface of the collider hit. For a ray the two
                // agree.
                if (t >= 0) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + dir * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static Vector2[] Box(Vector2 origin, Vector2 size, float angle)
        {
            Quaternion q = Quaternion.Euler(0, 0, angle);
            Vector2 h = size / 2;
            return new[] { -h, new Vector2(h.x, -h.y), h, new Vector2(-h.x, h.y) }.Select(p => origin + (Vector2)(q * (Vector3)p)).ToArray();
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(Box(origin, size, angle), origin, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(Box(origin, size, angle), origin, direction, distance, layerMask);

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(new[] { origin }, origin, direction, distance, layerMask);
    }
}
