// Stand-in for the engine's API: 2D colliders, rigidbodies, layers, trigger detection and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Nothing moves a body in this stub: there is no gravity, velocity or force. A Rigidbody2D
    /// only marks which colliders, on its object or below it, take part in the trigger pass.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Rigidbody2D() { Physics2D.bodies.Add(this); }
        /// <summary>Moved by scripts only; its colliders still report triggers.</summary>
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() { Physics2D.colliders.Add(this); }
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public struct LayerMask
    {
        /// <summary>The engine's built-in layers and the project's own ones (the code names FoodEating and AI).</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "FoodEating", "AI" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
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

        internal static bool Overlaps(in Shape a, in Shape b)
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

        static bool CircleBox(in Shape c, in Shape box)
        {
            Vector2 d = c.center - box.center;
            Vector2 local = new Vector2(Vector2.Dot(d, box.ax), Vector2.Dot(d, box.ay));
            Vector2 clamped = new Vector2(Mathf.Clamp(local.x, -box.half.x, box.half.x), Mathf.Clamp(local.y, -box.half.y, box.half.y));
            return (local - clamped).sqrMagnitude <= c.r * c.r;
        }

        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Shape[] shapes = new Shape[256];
        static Rigidbody2D[] shapeBodies = new Rigidbody2D[256];
        static float[] minX = new float[256];
        static int[] order = new int[256];
        static int count;

        /// <summary>Fills shapes with the enabled colliders of active scene objects.</summary>
        static void Collect()
        {
            colliders.RemoveAll(c => c.destroyed);
            count = 0;
            foreach (var c in colliders)
            {
                if (!c.enabled || !c.gameObject.IsLive) continue;
                if (count == shapes.Length) Array.Resize(ref shapes, count * 2);
                shapes[count++] = ShapeOf(c);
            }
        }

        /// <summary>The enabled colliders of active objects that touch the circle (triggers included).</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            // The default mask of -1 takes every layer, Ignore Raycast included; Unity's default
            // mask for this query leaves that layer out.
            Shape probe = new Shape { circle = true, center = point, r = radius };
            Collect();
            var found = new List<Collider2D>();
            for (int i = 0; i < count; i++)
                if ((layerMask & (1 << shapes[i].col.gameObject.layer)) != 0 && Overlaps(probe, shapes[i])) found.Add(shapes[i].col);
            return found.ToArray();
        }

        // ---- trigger pass, once per physics step ----
        sealed class Contact { public Collider2D a, b; public Rigidbody2D ra, rb; }
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>(), next = new Dictionary<long, Contact>();

        internal static void Reset() { contacts.Clear(); colliders.Clear(); bodies.Clear(); }

        /// <summary>Finds the overlapping pairs where a side has a Rigidbody2D and one is a trigger, then sends Enter/Stay/Exit.</summary>
        internal static void Simulate()
        {
            Collect();
            bodies.RemoveAll(b => b.destroyed);
            var bodyObjects = new Dictionary<GameObject, Rigidbody2D>(ReferenceEqualityComparer.Instance);
            foreach (var b in bodies) bodyObjects[b.gameObject] = b;
            if (shapeBodies.Length < count) { shapeBodies = new Rigidbody2D[shapes.Length]; minX = new float[shapes.Length]; order = new int[shapes.Length]; }
            float maxFreeWidth = 0;
            for (int i = 0; i < count; i++)
            {
                Rigidbody2D rb = null;
                for (Transform t = shapes[i].col.transform; (object)t != null && rb == null; t = t.parent) bodyObjects.TryGetValue(t.gameObject, out rb);
                shapeBodies[i] = rb;
                minX[i] = shapes[i].center.x - shapes[i].ext.x;
                order[i] = i;
                if ((object)rb == null) maxFreeWidth = Math.Max(maxFreeWidth, 2 * shapes[i].ext.x);
            }
            Array.Sort(minX, order, 0, count);
            // From each shape with a body: the shapes starting inside its x range, and those without a body that start
            // before it and reach into it (a pair of bodies is found from the one that starts first).
            for (int i = 0; i < count; i++)
            {
                Rigidbody2D ra = shapeBodies[i];
                if ((object)ra == null) continue;
                ref Shape a = ref shapes[i];
                float start = a.center.x - a.ext.x, lo = start - maxFreeWidth, hi = a.center.x + a.ext.x;
                int k = Array.BinarySearch(minX, 0, count, lo);
                if (k < 0) k = ~k;
                while (k > 0 && minX[k - 1] >= lo) k--;
                for (; k < count && minX[k] <= hi; k++)
                {
                    int j = order[k];
                    Rigidbody2D rb = shapeBodies[j];
                    if (j == i || ReferenceEquals(ra, rb) || ((object)rb != null && minX[k] < start)) continue;
                    ref Shape b = ref shapes[j];
                    if (b.center.x + b.ext.x < start || Math.Abs(a.center.y - b.center.y) > a.ext.y + b.ext.y) continue;
                    // A pair where neither collider is a trigger is skipped, so this pass sends no
                    // OnCollision messages and nothing blocks anything; in Unity two such
                    // colliders touching, with a dynamic body, collide and raise collision
                    // messages.
                    if ((!a.col.isTrigger && !b.col.isTrigger) || !Overlaps(a, b)) continue;
                    int ia = a.col.GetInstanceID(), ib = b.col.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    Contact c;
                    if (!contacts.TryGetValue(key, out c))
                        c = ia < ib ? new Contact { a = a.col, ra = ra, b = b.col, rb = rb } : new Contact { a = b.col, ra = rb, b = a.col, rb = ra };
                    next[key] = c;
                }
            }
            var previous = contacts;
            contacts = next;
            next = previous;
            foreach (var kv in contacts)
                Send(kv.Value, previous.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var kv in previous)
                if (!contacts.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerExit2D");
            previous.Clear();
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
