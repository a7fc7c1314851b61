// Stand-in for the engine's API: 2D colliders, rigidbodies, layers, trigger detection and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb.simulated ? rb : null;
                }
                return null;
            }
        }
        public Bounds bounds { get { var s = Physics2D.ShapeOf(this); return new Bounds(s.center, new Vector3(s.ext.x * 2, s.ext.y * 2, 0)); } }
        public bool OverlapPoint(Vector2 p) { return Physics2D.Overlaps(Physics2D.ShapeOf(this), Physics2D.Circle(p, 0)); }
    }

    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "FoodEating", "AI" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public static bool queriesHitTriggers = true;
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal struct Shape
        {
            public Collider2D col;
            public bool circle;
            public Vector2 center, ax, ay, half, ext;
            public float r;
        }

        internal static Shape Circle(Vector2 c, float r) { return new Shape { circle = true, center = c, r = r, ext = new Vector2(r, r) }; }

        internal static Shape ShapeOf(Collider2D c)
        {
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            var sh = new Shape { col = c, center = t.TransformPoint(c.offset) };
            var circle = c as CircleCollider2D;
            if (circle != null)
            {
                sh.circle = true;
                sh.r = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                sh.ext = new Vector2(sh.r, sh.r);
                return sh;
            }
            Vector2 size = ((BoxCollider2D)c).size;
            Quaternion q = t.rotation;
            sh.ax = ((Vector2)(q * Vector3.right)).normalized;
            sh.ay = ((Vector2)(q * Vector3.up)).normalized;
            sh.half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            sh.ext = new Vector2(Math.Abs(sh.ax.x) * sh.half.x + Math.Abs(sh.ay.x) * sh.half.y, Math.Abs(sh.ax.y) * sh.half.x + Math.Abs(sh.ay.y) * sh.half.y);
            return sh;
        }

        internal static bool Overlaps(Shape a, Shape b)
        {
            if (a.circle && b.circle) return (a.center - b.center).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
            if (a.circle) return CircleBox(a, b);
            if (b.circle) return CircleBox(b, a);
            Vector2 d = b.center - a.center;
            foreach (var axis in new[] { a.ax, a.ay, b.ax, b.ay })
            {
                float ra = a.half.x * Math.Abs(Vector2.Dot(a.ax, axis)) + a.half.y * Math.Abs(Vector2.Dot(a.ay, axis));
                float rb = b.half.x * Math.Abs(Vector2.Dot(b.ax, axis)) + b.half.y * Math.Abs(Vector2.Dot(b.ay, axis));
                if (Math.Abs(Vector2.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }

        static bool CircleBox(Shape c, Shape box)
        {
            Vector2 d = c.center - box.center;
            Vector2 local = new Vector2(Vector2.Dot(d, box.ax), Vector2.Dot(d, box.ay));
            Vector2 clamped = new Vector2(Mathf.Clamp(local.x, -box.half.x, box.half.x), Mathf.Clamp(local.y, -box.half.y, box.half.y));
            return (local - clamped).sqrMagnitude <= c.r * c.r;
        }

        static List<Shape> ActiveShapes()
        {
            var list = new List<Shape>();
            foreach (Collider2D c in Engine.FindObjects(typeof(Collider2D)))
                if (c.enabled) list.Add(ShapeOf(c));
            return list;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, AllLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            Shape probe = Circle(point, radius);
            return ActiveShapes().Where(s => (layerMask & (1 << s.col.gameObject.layer)) != 0 && (queriesHitTriggers || !s.col.isTrigger) && Overlaps(probe, s))
                .Select(s => s.col).ToArray();
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        // ---- trigger pass, once per physics step ----
        static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> contacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        internal static void ResetContacts() { contacts.Clear(); }

        internal static void Simulate(float dt)
        {
            var shapes = ActiveShapes();
            var bodies = shapes.Select(s => s.col.attachedRigidbody).ToArray();
            var order = Enumerable.Range(0, shapes.Count).OrderBy(i => shapes[i].center.x - shapes[i].ext.x).ToArray();
            var now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                Shape a = shapes[i];
                float maxX = a.center.x + a.ext.x;
                for (int oj = oi + 1; oj < order.Length; oj++)
                {
                    int j = order[oj];
                    Shape b = shapes[j];
                    if (b.center.x - b.ext.x > maxX) break;
                    if (Math.Abs(a.center.y - b.center.y) > a.ext.y + b.ext.y) continue;
                    if (!a.col.isTrigger && !b.col.isTrigger) continue;
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!Overlaps(a, b)) continue;
                    int ia = a.col.GetInstanceID(), ib = b.col.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    now[key] = ia < ib ? new KeyValuePair<Collider2D, Collider2D>(a.col, b.col) : new KeyValuePair<Collider2D, Collider2D>(b.col, a.col);
                }
            }
            var previous = contacts;
            contacts = now;
            foreach (var kv in now)
                Send(kv.Value.Key, kv.Value.Value, previous.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var kv in previous)
                if (!now.ContainsKey(kv.Key) && !kv.Value.Key.destroyed && !kv.Value.Value.destroyed)
                    Send(kv.Value.Key, kv.Value.Value, "OnTriggerExit2D");
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || other.destroyed) return;
            Engine.Message(self.gameObject, message, other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.Message(rb.gameObject, message, other);
        }
    }
}
