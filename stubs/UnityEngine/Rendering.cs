// Stand-in for Unity's camera, renderers and particle systems: an orthographic camera mapping, visibility messages, and particles that live, move and collide (no drawing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public float aspect => (float)Screen.width / Screen.height;
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;

        /// <summary>
        /// Every camera maps orthographically here and its rotation is ignored, unlike Unity, where
        /// cameras can be perspective and can turn.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        internal bool Sees(Bounds b)
        {
            var c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
        }
    }

    public class Renderer : Behaviour
    {
        public bool isVisible { get; private set; }
        /// <summary>A unit sprite times the transform's scale.</summary>
        public Bounds bounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal static void UpdateVisibility()
        {
            var cam = Camera.main;
            foreach (var r in Engine.components.OfType<Renderer>().Where(r => !r.destroyed && !r.gameObject.asset).ToList())
            {
                // Only the main camera counts here, unlike Unity, where a renderer is visible when
                // any camera sees it.
                bool seen = cam != null && r.enabled && r.gameObject.activeInHierarchy && cam.Sees(r.bounds);
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                if (r.gameObject.activeInHierarchy) r.gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>
    /// Carries no data here, unlike Unity's event, which reports the intersection, normal and
    /// velocity.
    /// </summary>
    public struct ParticleCollisionEvent { }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
            public float startLifetime { get => system.startLifetime; set => system.startLifetime = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public float radius { get => system.radius; set => system.radius = value; }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Gradient color { get => system.gradient; set => system.gradient = value; }
        }

        internal int maxParticles = 10;
        internal float startLifetime = 1, radius = 1;
        internal Gradient gradient;
        internal List<Particle> particles = new List<Particle>();
        internal List<(GameObject other, ParticleCollisionEvent e)> collisions = new List<(GameObject, ParticleCollisionEvent)>();

        public MainModule main => new MainModule { system = this };
        public ShapeModule shape => new ShapeModule { system = this };
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };
        public int particleCount => particles.Count;

        /// <summary>Emits maxParticles particles within the shape's radius, here and in the child systems.</summary>
        public void Play(bool withChildren = true)
        {
            // All particles appear at once here, unlike Unity, which emits them over time.
            for (int i = 0; i < maxParticles; i++)
                particles.Add(new Particle { position = transform.position + (Vector3)(Random.insideUnitCircle * radius), remainingLifetime = startLifetime });
            if (withChildren)
                foreach (Transform child in transform) child.GetComponent<ParticleSystem>()?.Play(true);
        }

        /// <summary>
        /// Removes live particles at once, unlike Unity, whose default Stop only stops emitting and
        /// lets existing particles finish their lifetime.
        /// </summary>
        public void Stop() { particles.Clear(); }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = buffer.Take(size).ToList();
        }

        public int GetCollisionEvents(GameObject other, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            events.AddRange(collisions.Where(c => c.other == other).Select(c => c.e));
            return events.Count;
        }

        /// <summary>Ages the particles; one inside a solid collider dies, and each object hit in the step is told to the system's object once.</summary>
        internal static void UpdateAll(float dt)
        {
            var solids = Engine.Live<Collider2D>().Where(c => c.enabled && !c.isTrigger && !c.pendingDestroy).ToList();
            foreach (var ps in Engine.components.OfType<ParticleSystem>().Where(p => !p.destroyed && !p.gameObject.asset).ToList())
            {
                ps.collisions.Clear();
                if (!ps.gameObject.activeInHierarchy) { ps.particles.Clear(); continue; }
                var alive = new List<Particle>();
                foreach (var p in ps.particles)
                {
                    var q = p;
                    q.remainingLifetime -= dt;
                    if (q.remainingLifetime <= 0) continue;
                    var hit = solids.FirstOrDefault(c => c.transform.root != ps.transform.root && c.Contains(q.position));
                    if (hit != null) ps.collisions.Add((hit.gameObject, new ParticleCollisionEvent()));
                    else alive.Add(q);
                }
                ps.particles = alive;
                foreach (var other in ps.collisions.Select(c => c.other).Distinct().ToList())
                    if (!ps.destroyed && ps.gameObject.activeInHierarchy) ps.gameObject.SendMessage("OnParticleCollision", other);
            }
        }
    }
}
