// Stand-in for Unity's 2D physics: rigidbodies move by their velocity each fixed step, colliders
// hold their shapes (boxes, circles, edges; polygons by their bounds). Physics2D.Step finds the
// contacts, bounces a dynamic body off a solid collider it runs into, and sends the messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        /// <summary>
        /// Moves the body at once, unlike Unity, which moves it to that position during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
        internal void Advance(float dt) => position = position + velocity * dt;
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>
        /// Sleep and WakeUp do nothing here, unlike Unity, where Sleep stops the body being
        /// simulated until it is woken.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    /// <summary>
    /// Empty here, unlike Unity's material, which holds friction and bounciness for the colliders
    /// that use it.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal Vector2 World(Vector2 local) { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(local.x * s.x, local.y * s.y); }
        internal virtual Shape2D Shape() => new Shape2D { center = World(offset) };
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Shape2D Shape() => new Shape2D { center = World(offset), half = new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2) };
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape2D Shape() => new Shape2D { center = World(offset), radius = radius * Math.Max(Scale.x, Scale.y) };
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override Shape2D Shape() =>
            new Shape2D { center = World(offset), segments = points.Zip(points.Skip(1), (a, b) => (World(a + offset), World(b + offset))).ToList() };
    }

    /// <summary>
    /// Only the bounding box of the points is used for contacts here, unlike Unity, which collides
    /// against the polygon's exact outline.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        internal override Shape2D Shape()
        {
            if (points.Length == 0) return base.Shape();
            Vector2[] w = points.Select(p => World(p + offset)).ToArray();
            float x0 = w.Min(p => p.x), x1 = w.Max(p => p.x), y0 = w.Min(p => p.y), y1 = w.Max(p => p.y);
            return new Shape2D { center = new Vector2((x0 + x1) / 2, (y0 + y1) / 2), half = new Vector2((x1 - x0) / 2, (y1 - y0) / 2) };
        }
    }

    /// <summary>
    /// Only the other collider is given here, unlike Unity's Collision2D, which also carries the
    /// contact points, relative velocity and both bodies.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        /// <summary>One fixed step: bodies move by their velocity (drag slows them), then pairs of
        /// enabled colliders that came to overlap, stay or part get their messages. Where neither
        /// is a trigger, a dynamic body is pushed back out and bounces (its velocity reflected, as a
        /// fully bouncy material does) before the messages, so handlers see the new velocity.</summary>
        internal static void Step()
        {
            var all = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            float dt = Time.fixedDeltaTime;
            // No gravity is applied here, so gravityScale has no effect, unlike Unity, where
            // dynamic bodies are pulled by gravity times their gravityScale.
            foreach (Rigidbody2D rb in all.SelectMany(g => g.GetComponents<Rigidbody2D>()))
            {
                if (rb.isKinematic) { rb.Advance(dt); continue; }
                if (rb.drag > 0) rb.velocity = rb.velocity * Math.Max(0, 1 - dt * rb.drag);
                rb.Advance(dt);
            }
            var colliders = all.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var shapes = colliders.ToDictionary(c => c, c => c.Shape());
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
            {
                Rigidbody2D ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (Collider2D b in colliders)
                {
                    if (a == b || ignored.Contains((a, b))) continue;
                    Rigidbody2D rb = b.attachedRigidbody;
                    if (rb == ra || (rb != null && now.Contains((b, a)))) continue;
                    if (shapes[a].Overlaps(shapes[b])) now.Add((a, b));
                }
            }
            foreach (var pair in now.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                Bounce(pair.Item1, shapes[pair.Item1], shapes[pair.Item2], dt);
                Bounce(pair.Item2, shapes[pair.Item2], shapes[pair.Item1], dt);
            }
            // OnCollisionStay2D is never sent here, unlike Unity, which sends it every step for as
            // long as two solid colliders keep touching.
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool stay = touching.Contains(pair);
                if (trigger) Notify(pair, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D", true);
                else if (!stay) Notify(pair, "OnCollisionEnter2D", false);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1 && pair.Item2)
                    Notify(pair, pair.Item1.isTrigger || pair.Item2.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D", pair.Item1.isTrigger || pair.Item2.isTrigger);
            touching = now;
        }

        static void Bounce(Collider2D self, Shape2D own, Shape2D other, float dt)
        {
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb == null || rb.isKinematic) return;
            float r = own.radius >= 0 ? own.radius : Math.Max(own.half.x, own.half.y);
            Vector2 q = other.Surface(own.center, own.center - rb.velocity * dt, out Vector2 n);
            float along = rb.velocity.x * n.x + rb.velocity.y * n.y;
            // The velocity into the surface is reflected in full, unlike Unity, where a collider
            // with the default material (no bounciness) does not bounce back.
            if (along < 0) rb.velocity = rb.velocity - n * (2 * along);
            float depth = r - ((own.center.x - q.x) * n.x + (own.center.y - q.y) * n.y);
            if (depth > 0) rb.position = rb.position + n * depth;
        }

        static void Notify((Collider2D, Collider2D) pair, string message, bool trigger)
        {
            Send(pair.Item1, pair.Item2, message, trigger);
            Send(pair.Item2, pair.Item1, message, trigger);
        }

        static void Send(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? (object)other : new Collision2D { collider = other };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Disabled behaviours get no message here, unlike Unity, which sends collision and
            // trigger messages to disabled MonoBehaviours too.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    if (mb.enabled) Engine.Invoke(mb, message, new[] { arg });
        }
    }

    /// <summary>A collider's world shape: circle, box or segments, for the overlap tests.</summary>
    internal sealed class Shape2D
    {
        public Vector2 center;
        public float radius = -1;
        public Vector2 half;
        public List<(Vector2, Vector2)> segments;

        public bool Overlaps(Shape2D o)
        {
            if (segments != null && o.segments != null) return false;
            if (segments != null) return o.Overlaps(this);
            if (o.segments != null) return o.segments.Any(s => radius >= 0 ? SegmentDistance(center, s.Item1, s.Item2) <= radius : SegmentHitsBox(s.Item1, s.Item2));
            if (radius >= 0 && o.radius >= 0) return (center - o.center).magnitude <= radius + o.radius;
            if (radius >= 0) return o.BoxDistance(center) <= radius;
            if (o.radius >= 0) return BoxDistance(o.center) <= o.radius;
            return Math.Abs(center.x - o.center.x) <= half.x + o.half.x && Math.Abs(center.y - o.center.y) <= half.y + o.half.y;
        }

        /// <summary>The point of this shape's outline nearest to p, and the outward normal there, on
        /// the side of prev (where p was a step before).</summary>
        public Vector2 Surface(Vector2 p, Vector2 prev, out Vector2 normal)
        {
            if (segments != null)
            {
                var s = segments.OrderBy(g => SegmentDistance(p, g.Item1, g.Item2)).First();
                Vector2 d = s.Item2 - s.Item1, q = s.Item1 + d * (d.sqrMagnitude == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.x - s.Item1.x) * d.x + (p.y - s.Item1.y) * d.y) / d.sqrMagnitude)));
                normal = new Vector2(-d.y, d.x).normalized;
                if ((prev.x - q.x) * normal.x + (prev.y - q.y) * normal.y < 0) normal = -normal;
                return q;
            }
            if (radius >= 0)
            {
                normal = (p - center).sqrMagnitude > 0 ? (p - center).normalized : (prev - center).normalized;
                return center + normal * radius;
            }
            Vector2 from = BoxDistance(prev) > 0 ? prev : p;
            var c = new Vector2(Math.Max(center.x - half.x, Math.Min(center.x + half.x, from.x)), Math.Max(center.y - half.y, Math.Min(center.y + half.y, from.y)));
            if ((from - c).sqrMagnitude > 0)
            {
                normal = (from - c).normalized;
                return c;
            }
            float sx = p.x < center.x ? -1 : 1, sy = p.y < center.y ? -1 : 1;
            bool side = half.x - Math.Abs(p.x - center.x) < half.y - Math.Abs(p.y - center.y);
            normal = side ? new Vector2(sx, 0) : new Vector2(0, sy);
            return side ? new Vector2(center.x + sx * half.x, p.y) : new Vector2(p.x, center.y + sy * half.y);
        }

        float BoxDistance(Vector2 p)
        {
            float dx = Math.Max(Math.Abs(p.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(p.y - center.y) - half.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / ab.sqrMagnitude));
            return (p - (a + ab * t)).magnitude;
        }

        bool SegmentHitsBox(Vector2 a, Vector2 b)
        {
            for (int i = 0; i <= 16; i++)
            {
                Vector2 p = a + (b - a) * (i / 16f);
                if (Math.Abs(p.x - center.x) <= half.x && Math.Abs(p.y - center.y) <= half.y) return true;
            }
            return false;
        }
    }
}
