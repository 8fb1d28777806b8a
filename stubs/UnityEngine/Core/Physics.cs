// Stand-in for Unity's colliders, Physics2D and Camera (engine host): overlap triggers, pointer picking, orthographic projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Collider2D() => Physics2D.colliders.Add(this);
        internal Vector3 Center => transform.TransformPoint(offset);
        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
        /// <summary>
        /// Points are tested against the world bounds, so a polygon counts by its bounding box,
        /// unlike Unity, which tests the collider's real shape.
        /// </summary>
        internal virtual bool Contains(Vector2 p) { var b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds { get { float d = WorldRadius * 2; return new Bounds(Center, new Vector3(d, d, 0)); } }
        internal override bool Contains(Vector2 p) => ((Vector2)Center - p).sqrMagnitude <= WorldRadius * WorldRadius;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0) return base.bounds;
                var b = new Bounds(transform.TransformPoint(points[0] + offset), Vector3.zero);
                foreach (var p in points) b.Encapsulate(transform.TransformPoint(p + offset));
                return b;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Collider() => Physics2D.colliders3D.Add(this);
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z))); } }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Collider> colliders3D = new List<Collider>();
        static HashSet<(Collider2D a, Collider2D b)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Component pressedAny;

        static bool Live(Collider2D c) => !c.destroyed && c.on && c.go.live;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            float z = float.PositiveInfinity;
            var dir = direction.normalized;
            foreach (var c in colliders)
            {
                if (!Live(c) || (layerMask & 1 << c.go.layer) == 0) continue;
                float t;
                if (c.Contains(origin)) t = 0;
                else if (dir == Vector2.zero || !Slab(c.bounds, origin, dir, out t) || t > distance) continue;
                float cz = c.transform.position.z;
                if (t < hit.distance || t == hit.distance && cz <= z) { hit = new RaycastHit2D { collider = c, distance = t }; z = cz; }
            }
            if (hit.collider == null) hit.distance = 0;
            return hit;
        }

        static bool Slab(Bounds b, Vector2 o, Vector2 d, out float t)
        {
            float lo = 0, hi = float.PositiveInfinity;
            bool ok = Axis(o.x, d.x, b.min.x, b.max.x, ref lo, ref hi) && Axis(o.y, d.y, b.min.y, b.max.y, ref lo, ref hi);
            t = lo;
            return ok && lo <= hi;
        }

        static bool Axis(float o, float d, float mn, float mx, ref float lo, ref float hi)
        {
            if (Math.Abs(d) < 1e-9f) return o >= mn && o <= mx;
            float t1 = (mn - o) / d, t2 = (mx - o) / d;
            lo = Math.Max(lo, Math.Min(t1, t2));
            hi = Math.Min(hi, Math.Max(t1, t2));
            return true;
        }

        struct Shape { public Collider2D c; public float x0, x1, y0, y1, cx, cy, r; }
        static readonly Comparer<Shape> ByX = Comparer<Shape>.Create((p, q) => p.x0.CompareTo(q.x0));

        // Each frame: OnTriggerEnter2D/Exit2D where two live colliders of different objects start or stop overlapping
        // (world bounds; circles by their radius).
        internal static void Triggers()
        {
            // Pairs fire with no trigger flag or Rigidbody2D needed, and no OnTriggerStay2D is
            // sent, unlike Unity, which requires both and sends Stay while they touch.
            if (colliders.Count == 0 && touching.Count == 0) return;
            var live = new Shape[colliders.Count];
            int n = 0;
            foreach (var c in colliders)
                if (Live(c))
                {
                    var b = c.bounds;
                    Vector3 lo = b.min, hi = b.max;
                    live[n++] = new Shape { c = c, x0 = lo.x, x1 = hi.x, y0 = lo.y, y1 = hi.y, cx = b.center.x, cy = b.center.y, r = c is CircleCollider2D ? b.extents.x : 0 };
                }
            Array.Sort(live, 0, n, ByX);
            var now = new HashSet<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < n; i++)
            {
                ref var a = ref live[i];
                for (int j = i + 1; j < n && live[j].x0 <= a.x1; j++)
                {
                    ref var b = ref live[j];
                    if (ReferenceEquals(a.c.go, b.c.go) || a.y0 > b.y1 || b.y0 > a.y1 || !Overlap(a, b)) continue;
                    now.Add(a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c));
                }
            }
            foreach (var p in touching) if (!now.Contains(p)) { Tell(p.a, p.b, false); Tell(p.b, p.a, false); }
            foreach (var p in now) if (!touching.Contains(p)) { Tell(p.a, p.b, true); Tell(p.b, p.a, true); }
            touching = now;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.r > 0 && b.r > 0) { float dx = a.cx - b.cx, dy = a.cy - b.cy, r = a.r + b.r; return dx * dx + dy * dy < r * r; }
            if (b.r > 0) (a, b) = (b, a);
            // A circle against a polygon, and any pair without a circle, counts as touching once
            // their bounds overlap; Unity tests the real shapes.
            if (a.r == 0 || !(b.c is BoxCollider2D)) return true;
            float qx = Math.Clamp(a.cx, b.x0, b.x1) - a.cx, qy = Math.Clamp(a.cy, b.y0, b.y1) - a.cy;
            return qx * qx + qy * qy < a.r * a.r;
        }

        static void Tell(Collider2D self, Collider2D other, bool enter)
        {
            if (self.destroyed || !self.go.live) return;
            foreach (var m in self.go.comps.ToArray())
                if (m is MonoBehaviour b && !b.destroyed && b.awoken)
                    Host.Send(b, enter ? b.msg.OnTriggerEnter2D : b.msg.OnTriggerExit2D, other);
        }

        // OnMouseDown/Drag/Up to the topmost live collider (2D or 3D box) under the pointer, through Camera.main.
        internal static void Pointer()
        {
            // Only Down, Drag and Up are sent, to the collider with the lowest z under the
            // pointer, unlike Unity, which also sends Enter, Over and Exit and picks the first hit
            // of a camera ray.
            if (!Input.down && !Input.held && !Input.up) return;
            if (Input.down) { pressedAny = Pick(); Mouse(pressedAny, m => m.OnMouseDown); }
            else if (Input.held) Mouse(pressedAny, m => m.OnMouseDrag);
            if (Input.up && pressedAny != null)
            {
                Mouse(pressedAny, m => m.OnMouseUp);
                pressedAny = null;
            }
        }

        static Component Pick()
        {
            var cam = Camera.main;
            if (cam == null) return null;
            Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
            Component best = null;
            float z = float.PositiveInfinity;
            foreach (var c in colliders)
                if (Live(c) && c.go.layer != 2 && c.Contains(p) && c.transform.position.z <= z) { best = c; z = c.transform.position.z; }
            foreach (var c in colliders3D)
            {
                if (c.destroyed || !c.enabled || !c.go.live || c.go.layer == 2) continue;
                var b = c.bounds;
                if (p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && b.min.z <= z) { best = c; z = b.min.z; }
            }
            return best;
        }

        static void Mouse(Component c, Func<Messages, System.Reflection.MethodInfo> pick)
        {
            if (c == null || c.destroyed || !c.go.live) return;
            foreach (var m in c.go.comps.ToArray())
                if (m is MonoBehaviour b && !b.destroyed && b.awoken) Host.Send(b, pick(b.msg));
        }

        internal static void Compact()
        {
            colliders.RemoveAll(c => c.destroyed);
            colliders3D.RemoveAll(c => c.destroyed);
            Camera.all.RemoveAll(c => c.destroyed);
        }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5;
        public Camera() => all.Add(this);

        public static Camera main { get { foreach (var c in all) if (!c.destroyed && c.on && c.go.live && c.go.tag == "MainCamera") return c; return null; } }
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Rotation, viewport rect and projection mode are ignored, so every camera maps as an
        /// unrotated orthographic view of the whole screen, unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var p = transform.position;
            return new Vector3(p.x + (s.x / Screen.width * 2 - 1) * orthographicSize * aspect, p.y + (s.y / Screen.height * 2 - 1) * orthographicSize, p.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3(((w.x - p.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((w.y - p.y) / orthographicSize + 1) / 2 * Screen.height, w.z - p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }
}
