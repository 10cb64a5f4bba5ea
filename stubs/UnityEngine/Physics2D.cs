// Stand-in for the engine's 2D physics: axis-aligned colliders, simple rigid bodies, line/shape
// queries, trigger/collision messages and the layer collision matrix. Plain rules, not a physics
// solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        // Fixed layer numbers: the engine's built-in ones and the names the game uses.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Head", "Block", "FallBlock", "BlockFlashing", "Takara", "Body", "DropItem",
        };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    // A collider's world shape: kind 0 box, 1 circle; min/max bound both kinds.
    internal struct Shape
    {
        internal int kind;
        internal Vector2 min, max, c;
        internal float r;

        internal static Shape Box(Vector2 center, Vector2 half) =>
            new Shape { kind = 0, c = center, min = center - half, max = center + half };
        internal static Shape Circle(Vector2 center, float r) =>
            new Shape { kind = 1, c = center, r = r, min = center - new Vector2(r, r), max = center + new Vector2(r, r) };
    }

    public abstract class Collider2D : Behaviour
    {
        [NonSerialized] internal readonly long serial = ++Physics2D.serials;

        protected Collider2D() { Physics2D.colliders.Add(this); }

        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get
            {
                Shape s = GetShape();
                return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), (Vector3)(s.max - s.min));
            }
        }

        // Offset and size follow the transform's position and scale; rotation is ignored.
        internal Shape GetShape()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            return Make(new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y), new Vector2(Math.Abs(s.x), Math.Abs(s.y)));
        }

        internal abstract Shape Make(Vector2 center, Vector2 scale);

        // The body this collider moves with: the nearest Rigidbody2D on its object or a parent.
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                if ((object)rb != null) return rb;
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Shape Make(Vector2 c, Vector2 s) => Shape.Box(c, new Vector2(size.x * s.x, size.y * s.y) / 2);
    }

    // Treated as its bounding box.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1);
        public CapsuleDirection2D direction { get; set; }
        internal override Shape Make(Vector2 c, Vector2 s) => Shape.Box(c, new Vector2(size.x * s.x, size.y * s.y) / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape Make(Vector2 c, Vector2 s) => Shape.Circle(c, radius * Math.Max(s.x, s.y));
    }

    // Only its points (for ShowedgeCollider's gizmos); it takes no part in the physics.
    public class EdgeCollider2D : Behaviour
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
    }

    public class Rigidbody2D : Component
    {
        [NonSerialized] internal bool sleeping;
        Vector2 v;

        public Rigidbody2D() { Physics2D.bodies.Add(this); }

        // Setting the velocity wakes the body.
        public Vector2 velocity { get => v; set { v = value; sleeping = false; } }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;

        // A sleeping body stays where it is until woken (WakeUp or a new velocity).
        public void Sleep() { sleeping = true; v = Vector2.zero; }
        public void WakeUp() => sleeping = false;
    }

    public struct RaycastHit2D
    {
        internal float distance;
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }   // points from the other collider toward the receiver
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }   // the other collider
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.01f, Eps = 0.001f;

        internal static long serials;
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        // Pairs touching after the last step; the value tells whether it was a trigger pair.
        static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        // The layer collision matrix: for each layer, the layers it does not touch.
        static readonly int[] ignored = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
            else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
        }

        static bool Touch(Collider2D a, Collider2D b) => (ignored[a.gameObject.layer] & (1 << b.gameObject.layer)) == 0;


        // ---- queries (triggers included, colliders holding the start point included) ----

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = LinecastAll(start, end, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<RaycastHit2D>();
            Vector2 d = end - start;
            foreach (Collider2D c in Live(layerMask))
            {
                float t = SegmentHit(start, end, c.GetShape());
                if (t >= 0) list.Add(new RaycastHit2D { collider = c, point = start + d * t, distance = t * d.magnitude });
            }
            return Sorted(list);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) =>
            CircleCastAll(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(Shape.Circle(origin, radius), direction, distance, layerMask);

        // The box stays axis-aligned whatever the angle.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            Cast(Shape.Box(origin, size / 2), direction, distance, layerMask);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Collider2D c in Live(layerMask))
                if (Overlap(Shape.Box(point, Vector2.zero), c.GetShape(), Eps)) return c;
            return null;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var area = new Shape
            {
                kind = 0,
                min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)),
                max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y)),
            };
            area.c = (area.min + area.max) / 2;
            var list = new List<Collider2D>();
            foreach (Collider2D c in Live(layerMask))
                if (Overlap(area, c.GetShape(), 0)) list.Add(c);
            return list.ToArray();
        }

        // A shape moved along direction for distance: hits where it overlaps at the start, then
        // (its bounding box swept) where it first touches; nearest first.
        static RaycastHit2D[] Cast(Shape q, Vector2 direction, float distance, int layerMask)
        {
            Vector2 n = direction.normalized;
            // Unity casts an infinite distance as infinite; in this stub a collider lying further
            // than a million units along the direction is never hit.
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            Vector2 h = (q.max - q.min) / 2, end = q.c + n * distance;
            var list = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask))
            {
                Shape s = c.GetShape();
                float t = 0;
                if (!Overlap(q, s, 0))
                {
                    if (n == Vector2.zero || distance <= 0) continue;
                    t = SegBox(q.c, end, s.min - h, s.max + h);
                    if (t < 0) continue;
                }
                Vector2 at = q.c + n * (distance * t);
                // The hit point is the spot on the collider's bounding box nearest the cast
                // shape's centre at the time of the hit. For a circle collider that spot can lie
                // outside the circle, while Unity reports a point on the collider's real surface.
                var point = new Vector2(Math.Clamp(at.x, s.min.x, s.max.x), Math.Clamp(at.y, s.min.y, s.max.y));
                list.Add(new RaycastHit2D { collider = c, point = point, distance = distance * t });
            }
            return Sorted(list);
        }

        static RaycastHit2D[] Sorted(List<RaycastHit2D> list)
        {
            RaycastHit2D[] a = list.ToArray();
            var keys = new float[a.Length];
            for (int i = 0; i < a.Length; i++) keys[i] = a[i].distance + i * 1e-9f;
            Array.Sort(keys, a);
            return a;
        }

        static bool Counts(Collider2D c)
        {
            if (!c || !c.enabled || !c.gameObject.activeInHierarchy) return false;
            Rigidbody2D rb = c.Body();
            return (object)rb == null || rb.simulated;
        }

        static List<Collider2D> Live(int layerMask)
        {
            colliders.RemoveAll(c => !c);
            var list = new List<Collider2D>();
            foreach (Collider2D c in colliders)
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Counts(c)) list.Add(c);
            return list;
        }

        // ---- shape tests ----

        static bool Overlap(Shape a, Shape b, float skin)
        {
            if (a.kind == 1 && b.kind == 1)
            {
                float rr = a.r + b.r + skin;
                return (a.c - b.c).magnitude < rr;
            }
            if (a.kind == 1) return CircleBox(a, b, skin);
            if (b.kind == 1) return CircleBox(b, a, skin);
            return a.min.x < b.max.x + skin && b.min.x < a.max.x + skin && a.min.y < b.max.y + skin && b.min.y < a.max.y + skin;
        }

        static bool CircleBox(Shape circle, Shape box, float skin)
        {
            var near = new Vector2(Math.Clamp(circle.c.x, box.min.x, box.max.x), Math.Clamp(circle.c.y, box.min.y, box.max.y));
            return (circle.c - near).magnitude < circle.r + skin;
        }

        // Where along p→q (0..1) the segment first meets the shape (0 if p is inside), or -1.
        static float SegmentHit(Vector2 p, Vector2 q, Shape s)
        {
            if (s.kind == 0) return SegBox(p, q, s.min, s.max);
            Vector2 d = q - p, f = p - s.c;
            float cc = Vector2.Dot(f, f) - s.r * s.r;
            if (cc <= 0) return 0;
            float a = Vector2.Dot(d, d), b = 2 * Vector2.Dot(f, d), disc = b * b - 4 * a * cc;
            if (a == 0 || disc < 0) return -1;
            float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
            return t >= 0 && t <= 1 ? t : -1;
        }

        static float SegBox(Vector2 p, Vector2 q, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float pa = At(p, axis), da = At(q, axis) - pa, lo = At(min, axis), hi = At(max, axis);
                if (Math.Abs(da) < 1e-12f)
                {
                    if (pa < lo || pa > hi) return -1;
                    continue;
                }
                float u = (lo - pa) / da, w = (hi - pa) / da;
                if (u > w) (u, w) = (w, u);
                t0 = Math.Max(t0, u);
                t1 = Math.Min(t1, w);
                if (t0 > t1) return -1;
            }
            return t0;
        }

        static float At(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        // ---- the fixed step (called by the engine's frame loop after FixedUpdate) ----

        sealed class Entry
        {
            internal Collider2D c;
            internal Rigidbody2D body;
            internal Shape s;
        }

        internal static void Step(float dt)
        {
            colliders.RemoveAll(c => !c);
            bodies.RemoveAll(b => !b);
            var live = new List<Entry>();
            foreach (Collider2D c in colliders)
                if (Counts(c)) live.Add(new Entry { c = c, body = c.Body(), s = c.GetShape() });

            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (!rb.simulated || rb.sleeping || rb.bodyType == RigidbodyType2D.Static || !rb.gameObject.activeInHierarchy) continue;
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                Vector2 v = rb.velocity;
                if (dynamic) v += gravity * (rb.gravityScale * dt);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                if (dynamic) PushOut(rb, live, ref v);
                for (int axis = 0; axis < 2; axis++)
                {
                    float d = At(v, axis) * dt;
                    if (dynamic && d != 0 && Limit(rb, live, axis, ref d))
                        v = axis == 0 ? new Vector2(0, v.y) : new Vector2(v.x, 0);
                    if (d != 0) Move(rb, live, axis == 0 ? new Vector2(d, 0) : new Vector2(0, d));
                }
                rb.velocity = v;
            }
            Contacts(live);
        }

        static void Move(Rigidbody2D rb, List<Entry> live, Vector2 d)
        {
            rb.transform.position += (Vector3)d;
            foreach (Entry e in live) if ((object)e.body == rb) e.s = e.c.GetShape();
        }

        static bool Solid(Entry own, Entry other, Rigidbody2D rb) =>
            !other.c.isTrigger && (object)other.body != rb && Touch(own.c, other.c);

        // Shortens a move along one axis so the body's solid colliders stop at the first solid
        // collider in the way; true if one was in the way.
        static bool Limit(Rigidbody2D rb, List<Entry> live, int axis, ref float d)
        {
            // Any solid collider in the way stops the move, including one on another dynamic body.
            // That body is never pushed and no momentum passes between the two, unlike Unity,
            // where the moving body shoves the other one.
            bool hit = false;
            int o = 1 - axis;
            foreach (Entry own in live)
            {
                if ((object)own.body != rb || own.c.isTrigger) continue;
                foreach (Entry other in live)
                {
                    if (!Solid(own, other, rb)) continue;
                    Shape a = own.s, b = other.s;
                    if (Math.Min(At(a.max, o), At(b.max, o)) - Math.Max(At(a.min, o), At(b.min, o)) <= Eps) continue;
                    if (d > 0)
                    {
                        float gap = At(b.min, axis) - At(a.max, axis);
                        if (gap >= -Eps && gap < d) { d = gap; hit = true; }
                    }
                    else
                    {
                        float gap = At(b.max, axis) - At(a.min, axis);
                        if (gap <= Eps && gap > d) { d = gap; hit = true; }
                    }
                }
            }
            return hit;
        }

        // A dynamic body found inside a solid collider (something moved into it) is pushed out the
        // shortest way, losing its velocity toward it.
        static void PushOut(Rigidbody2D rb, List<Entry> live, ref Vector2 v)
        {
            foreach (Entry own in live)
            {
                if ((object)own.body != rb || own.c.isTrigger) continue;
                foreach (Entry other in live)
                {
                    if (!Solid(own, other, rb)) continue;
                    Shape a = own.s, b = other.s;
                    float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                    float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                    if (ox <= Eps || oy <= Eps) continue;
                    Vector2 push = ox < oy
                        ? new Vector2(a.c.x < b.c.x ? -ox : ox, 0)
                        : new Vector2(0, a.c.y < b.c.y ? -oy : oy);
                    Move(rb, live, push);
                    if (push.x * v.x < 0) v.x = 0;
                    if (push.y * v.y < 0) v.y = 0;
                }
            }
        }

        // Finds the pairs that overlap (triggers) or touch (solids) now, then sends Enter, Stay and
        // Exit messages to both sides (and to each side's body object, if that is another object).
        static void Contacts(List<Entry> live)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var shapes = new Dictionary<Collider2D, Entry>();
            for (int i = 0; i < live.Count; i++)
            {
                Entry a = live[i];
                shapes[a.c] = a;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Entry b = live[j];
                    if ((object)a.body == b.body || (object)a.c.gameObject == b.c.gameObject || !Touch(a.c, b.c)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    // Trigger pairs need no body in this stub, so two colliders with no
                    // Rigidbody2D anywhere still get OnTrigger messages. Unity sends trigger
                    // messages only when at least one side has a Rigidbody2D.
                    if (!trigger && !IsDynamic(a.body) && !IsDynamic(b.body)) continue;
                    if (Overlap(a.s, b.s, trigger ? 0 : Skin))
                        now[a.c.serial < b.c.serial ? (a.c, b.c) : (b.c, a.c)] = trigger;
                }
            }
            var sends = new List<(Collider2D to, Collider2D other, bool trigger, string phase)>();
            foreach (var kv in now)
            {
                string phase = pairs.TryGetValue(kv.Key, out bool was) && was == kv.Value ? "Stay" : "Enter";
                sends.Add((kv.Key.Item1, kv.Key.Item2, kv.Value, phase));
                sends.Add((kv.Key.Item2, kv.Key.Item1, kv.Value, phase));
            }
            foreach (var kv in pairs)
                if (!now.TryGetValue(kv.Key, out bool t) || t != kv.Value)
                {
                    sends.Add((kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit"));
                    sends.Add((kv.Key.Item2, kv.Key.Item1, kv.Value, "Exit"));
                }
            pairs = now;

            foreach (var m in sends)
            {
                if (!m.to) continue;
                object arg = m.other;
                if (!m.trigger)
                {
                    var coll = new Collision2D { collider = m.other, contacts = new ContactPoint2D[0] };
                    if (m.phase != "Exit" && shapes.TryGetValue(m.to, out Entry ea) && shapes.TryGetValue(m.other, out Entry eb))
                        coll.contacts = new[] { Contact(ea.s, eb.s) };
                    arg = coll;
                }
                string name = (m.trigger ? "OnTrigger" : "OnCollision") + m.phase + "2D";
                GameObject go = m.to.gameObject;
                go.SendMessageInternal(name, arg);
                Rigidbody2D rb = m.to.Body();
                if (rb && (object)rb.gameObject != go) rb.gameObject.SendMessageInternal(name, arg);
            }
        }

        static bool IsDynamic(Rigidbody2D rb) => (object)rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        // One contact between bounding boxes: the middle of their common area, with the normal
        // along the axis of least overlap, pointing from b toward a.
        static ContactPoint2D Contact(Shape a, Shape b)
        {
            float x0 = Math.Max(a.min.x, b.min.x), x1 = Math.Min(a.max.x, b.max.x);
            float y0 = Math.Max(a.min.y, b.min.y), y1 = Math.Min(a.max.y, b.max.y);
            Vector2 n = x1 - x0 < y1 - y0
                ? new Vector2(a.c.x < b.c.x ? -1 : 1, 0)
                : new Vector2(0, a.c.y < b.c.y ? -1 : 1);
            // This gives a single contact at the middle of the shared area of the bounding boxes,
            // while Unity reports up to two points lying on the touching edges of the real shapes.
            return new ContactPoint2D { point = new Vector2((x0 + x1) / 2, (y0 + y1) / 2), normal = n };
        }
    }
}
