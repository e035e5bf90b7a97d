// Stand-in for Unity's 2D physics: bodies that move by force and velocity, circle, box and edge colliders, trigger and collision messages (but between layers set apart), overlap and raycast queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                // No gravity is added here, unlike Unity, where a dynamic body also accelerates by
                // the world gravity times its gravity scale.
                velocity += force / mass * dt;
                velocity *= 1f / (1f + dt * drag);
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
                transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angularVelocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        /// <summary>
        /// There is no offset here, so every shape centres on its transform, unlike Unity's
        /// colliders, which have an offset property.
        /// </summary>
        internal Vector2 Center => transform.position;
        internal abstract bool OverlapsCircle(Vector2 c, float r);
        internal abstract bool Contains(Vector2 p);
        internal abstract float? Raycast(Vector2 origin, Vector2 dir, float distance);
        internal virtual Vector2 Closest(Vector2 p) => Center;
        // Rough outer radius, used where two shapes other than circles meet.
        internal abstract float Radius { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override bool OverlapsCircle(Vector2 c, float r) => Vector2.Distance(c, Center) <= r + Radius;
        internal override bool Contains(Vector2 p) => Vector2.Distance(p, Center) <= Radius;
        internal override Vector2 Closest(Vector2 p) { var d = p - Center; return d.magnitude <= Radius ? p : Center + d.normalized * Radius; }
        internal override float? Raycast(Vector2 o, Vector2 d, float dist)
        {
            Vector2 m = o - Center;
            float b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - Radius * Radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t <= dist ? t : null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
        Vector2 ToLocal(Vector2 p) { var d = p - Center; float a = -transform.eulerAngles.z * Mathf.Deg2Rad; return Rot(d, a); }
        static Vector2 Rot(Vector2 v, float a) => new Vector2(v.x * Mathf.Cos(a) - v.y * Mathf.Sin(a), v.x * Mathf.Sin(a) + v.y * Mathf.Cos(a));
        internal override float Radius => Half.magnitude;
        internal override Vector2 Closest(Vector2 p)
        {
            var l = ToLocal(p); var h = Half;
            var c = new Vector2(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y));
            return Center + Rot(c, transform.eulerAngles.z * Mathf.Deg2Rad);
        }
        internal override bool OverlapsCircle(Vector2 c, float r) => Vector2.Distance(Closest(c), c) <= r;
        internal override bool Contains(Vector2 p) { var l = ToLocal(p); var h = Half; return Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y; }
        internal override float? Raycast(Vector2 o, Vector2 d, float dist)
        {
            var lo = ToLocal(o); var ld = Rot(d, -transform.eulerAngles.z * Mathf.Deg2Rad); var h = Half;
            float tmin = 0, tmax = dist;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? lo.x : lo.y, v = axis == 0 ? ld.x : ld.y, e = axis == 0 ? h.x : h.y;
                if (Math.Abs(v) < 1e-8f) { if (p < -e || p > e) return null; continue; }
                float t1 = (-e - p) / v, t2 = (e - p) / v;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }

    /// <summary>A chain of segments, as Ferr2D's terrain builds it.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        IEnumerable<(Vector2, Vector2)> Segments()
        {
            for (int i = 0; i + 1 < points.Length; i++) yield return (transform.TransformPoint(points[i]), transform.TransformPoint(points[i + 1]));
        }
        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a; float l = Vector2.Dot(ab, ab);
            return l == 0 ? a : a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / l);
        }
        internal override float Radius => 0;
        internal override Vector2 Closest(Vector2 p) => Segments().Select(s => ClosestOnSegment(p, s.Item1, s.Item2)).OrderBy(c => Vector2.Distance(c, p)).DefaultIfEmpty(Center).First();
        internal override bool OverlapsCircle(Vector2 c, float r) => points.Length > 1 && Vector2.Distance(Closest(c), c) <= r;
        internal override bool Contains(Vector2 p) => OverlapsCircle(p, 0.01f);
        internal override float? Raycast(Vector2 o, Vector2 d, float dist)
        {
            float? best = null;
            foreach (var (a, b) in Segments())
            {
                Vector2 e = b - a, w = a - o;
                float den = d.x * e.y - d.y * e.x;
                if (Math.Abs(den) < 1e-8f) continue;
                float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
                if (t >= 0 && t <= dist && u >= 0 && u <= 1 && (best == null || t < best)) best = t;
            }
            return best;
        }
    }

    public struct ContactPoint2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are fixed here, whereas Unity reads them from the project's tag and layer
        /// settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Creature", "Object", "Obstacle", "Spawn" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        // The layer collision matrix of the project's settings: pairs of layers that never touch.
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        static List<Collider2D> Colliders(int mask) => Engine.Live<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
            => Colliders(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var d = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in Colliders(layerMask))
            {
                var t = c.Raycast(origin, d, distance);
                if (t != null && (hit.collider == null || t < hit.distance)) hit = new RaycastHit2D { collider = c, distance = t.Value };
            }
            return hit;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D) return b.OverlapsCircle(a.Center, a.Radius);
            if (b is CircleCollider2D) return a.OverlapsCircle(b.Center, b.Radius);
            if (a is EdgeCollider2D) return a.OverlapsCircle(b.Center, b.Radius);
            if (b is EdgeCollider2D) return b.OverlapsCircle(a.Center, a.Radius);
            // Only circle pairs are tested exactly. Other pairs use a bounding circle or closest
            // points, so contacts can begin earlier or later than with Unity's exact shapes.
            return a.Contains(b.Closest(a.Center)) || b.Contains(a.Closest(b.Center));
        }

        /// <summary>Moves the bodies, then sends enter and exit messages for the pairs that began or stopped touching.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Engine.Live<Rigidbody2D>()) body.Step(dt);
            var all = Colliders(-1);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    // Overlaps only lead to messages here, and bodies are never pushed apart or
                    // stopped, unlike Unity, which resolves collisions between non-trigger
                    // colliders.
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList())
            {
                var (a, b) = pair;
                if (a.pendingDestroy || b.pendingDestroy || a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                else
                {
                    var point = (a.Closest(b.Center) + b.Closest(a.Center)) / 2;
                    Tell(a, "OnCollisionEnter2D", new Collision2D { contacts = new[] { new ContactPoint2D { collider = b, point = point } } });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { contacts = new[] { new ContactPoint2D { collider = a, point = point } } });
                }
            }
            // Only trigger pairs get an exit message, and no Stay messages are sent, unlike Unity,
            // which also sends OnCollisionExit2D and the Stay messages.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed) { Tell(a, "OnTriggerExit2D", b); Tell(b, "OnTriggerExit2D", a); }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell(Collider2D self, string message, object arg)
        {
            if (self.destroyed) return;
            self.gameObject.SendMessage(message, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
        }
    }
}
