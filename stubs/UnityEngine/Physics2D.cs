// Stand-in for the engine's API: 2D colliders, rigidbodies, layers, trigger detection and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>Moved by scripts only; its colliders still report triggers.</summary>
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() { Physics2D.colliders.Add(this); }
        public bool isTrigger;
        public Vector2 offset;
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public struct LayerMask
    {
        /// <summary>The engine's built-in layers and the project's own ones (the code names FoodEating and AI).</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "FoodEating", "AI" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {

        internal struct Shape
        {
            public Collider2D col;
            public bool circle;
            public Vector2 center, ax, ay, half, ext;
            public float r;
        }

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
            for (int k = 0; k < 4; k++)
            {
                Vector2 axis = k == 0 ? a.ax : k == 1 ? a.ay : k == 2 ? b.ax : b.ay;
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

        internal static readonly List<Collider2D> colliders = new List<Collider2D>();

        static List<Shape> ActiveShapes()
        {
            colliders.RemoveAll(c => c.destroyed);
            var list = new List<Shape>();
            foreach (var c in colliders)
                if (c.enabled && c.gameObject.IsLive) list.Add(ShapeOf(c));
            return list;
        }

        /// <summary>The enabled colliders of active objects that touch the circle (triggers included).</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            Shape probe = new Shape { circle = true, center = point, r = radius };
            return ActiveShapes().Where(s => (layerMask & (1 << s.col.gameObject.layer)) != 0 && Overlaps(probe, s)).Select(s => s.col).ToArray();
        }

        // ---- trigger pass, once per physics step ----
        sealed class Contact { public Collider2D a, b; public Rigidbody2D ra, rb; }
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        internal static void Reset() { contacts.Clear(); colliders.Clear(); }

        public static System.Diagnostics.Stopwatch[] sw = Enumerable.Range(0, 5).Select(i => new System.Diagnostics.Stopwatch()).ToArray();
        internal static void Simulate()
        {
            sw[0].Start();
            var shapes = ActiveShapes();
            sw[0].Stop(); sw[1].Start();
            var bodies = shapes.Select(s => s.col.attachedRigidbody).ToArray();
            sw[1].Stop(); sw[2].Start();
            var order = Enumerable.Range(0, shapes.Count).ToArray();
            Array.Sort(shapes.Select(s => s.center.x - s.ext.x).ToArray(), order);
            var now = new Dictionary<long, Contact>();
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
                    now[key] = ia < ib ? new Contact { a = a.col, ra = ra, b = b.col, rb = rb } : new Contact { a = b.col, ra = rb, b = a.col, rb = ra };
                }
            }
            sw[2].Stop(); sw[3].Start();
            var previous = contacts;
            contacts = now;
            foreach (var kv in now)
                Send(kv.Value, previous.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var kv in previous)
                if (!now.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerExit2D");
            sw[3].Stop();
        }

        /// <summary>To the scripts of both colliders' objects (and of their bodies' objects when those are parents).</summary>
        static void Send(Contact c, string message)
        {
            SendTo(c.a, c.ra, c.b, message);
            SendTo(c.b, c.rb, c.a, message);
        }

        static void SendTo(Collider2D self, Rigidbody2D body, Collider2D other, string message)
        {
            if (self.destroyed || other.destroyed) return;
            Engine.Message(self.gameObject, message, other);
            if (body != null && !body.destroyed && body.gameObject != self.gameObject) Engine.Message(body.gameObject, message, other);
        }
    }
}
