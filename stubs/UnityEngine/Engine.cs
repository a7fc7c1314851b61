// Stand-in for the engine's API: the headless runner (fixed-step frame loop, life cycle by reflection, coroutines, Invoke, Destroy) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Game time, advanced by Engine.Step in fixed steps.</summary>
    public static class Time
    {
        internal static double timeD, fixedAccum;
        static float m_timeScale = 1;
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FixedDeltaTime;
        public static float timeScale { get { return m_timeScale; } set { m_timeScale = Math.Max(0, value); } }
        public static int frameCount { get; internal set; }
        internal static void Reset()
        {
            timeD = fixedAccum = 0; m_timeScale = 1; frameCount = 0; deltaTime = 0; fixedDeltaTime = Engine.FixedDeltaTime;
        }
    }

    public static class Engine
    {
        public const float FixedDeltaTime = 0.02f;
        const double Eps = 1e-5;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();

        class Invocation { public MonoBehaviour target; public string method; public double at; }
        enum Phase { Update, EndOfFrame }

        // ---------------- runner API ----------------
        /// <summary>Destroys every object and clears timers, coroutines, resources, time and the quit request (PlayerPrefs stay).</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroys.Clear(); delayedDestroys.Clear();
            Time.Reset();
            Resources.Clear();
            Physics2D.Reset();
            Camera.all.Clear();
            GUI.lastLabel = null;
            Application.quitRequested = false;
        }

        /// <summary>One frame: Start, Update, coroutines and Invoke, FixedUpdate and triggers, LateUpdate, OnGUI, end of frame, destroys.
        /// Time.time advances by FixedDeltaTime (times Time.timeScale) at its beginning.</summary>
        public static void Step()
        {
            ProcessDestroys();
            Time.frameCount++;
            // Unlike the engine, where deltaTime is the measured frame time, every frame here
            // lasts the constant FixedDeltaTime times timeScale (0.02 s at scale 1), whatever
            // Time.fixedDeltaTime is set to.
            Time.deltaTime = FixedDeltaTime * Time.timeScale;
            Time.timeD += Time.deltaTime;

            StartPending();
            // The engine runs FixedUpdate and physics before Update. Here Update, coroutines and
            // Invoke come first in each frame.
            CallAll("Update");
            RunCoroutines(Phase.Update);
            RunInvokes();
            // Scripts enabled during Update start before their first physics step, as in the engine.
            StartPending();

            Time.fixedAccum += Time.deltaTime;
            float dt = Time.deltaTime;
            while (Time.fixedAccum >= Time.fixedDeltaTime - Eps)
            {
                Time.fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Time.time does not move during these steps. Inside FixedUpdate the engine
                // returns fixedTime, while this stub keeps the frame's time.
                CallAll("FixedUpdate");
                Physics2D.Simulate();
            }
            Time.deltaTime = dt;
            CallAll("LateUpdate");
            CallAll("OnGUI");
            RunCoroutines(Phase.EndOfFrame);
            ProcessDestroys();
        }

        static void StartPending()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.onEnabledCalled && !mb.started)
                {
                    mb.started = true;
                    var r = Call(mb, "Start") as IEnumerator;
                    if (r != null) StartCoroutine(mb, r);
                }
        }

        /// <summary>Steps until that much game time (at time scale 1) has passed.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FixedDeltaTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Takes go and its children out of the scene: a template for Instantiate, with no life cycle.</summary>
        public static void MakeAsset(GameObject go) { SetAsset(go, true); }

        // ---------------- objects ----------------
        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && !objects[i].isAsset) yield return objects[i];
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in SceneObjects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (var t in list[i].transform.children) list.Add(t.gameObject);
            return list;
        }

        internal static void SetAsset(GameObject root, bool asset)
        {
            foreach (var go in Subtree(root)) go.isAsset = asset;
            if (!asset) Refresh(root);
        }

        internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); UpdateState(mb); }
        internal static void Track(MonoBehaviour mb) { behaviours.Add(mb); }

        // ---------------- life cycle ----------------
        /// <summary>Brings the scripts of root and its children in line with their active state (Awake, OnEnable, OnDisable).</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (var go in Subtree(root))
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) UpdateState(mb);
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null) return;
            GameObject go = mb.go;
            if (!mb.awoken && go.IsLive) { mb.awoken = true; Call(mb, "Awake"); }
            bool on = mb.awoken && !mb.destroyed && mb.enabledFlag && go.IsLive;
            if (on && !mb.onEnabledCalled) { mb.onEnabledCalled = true; Call(mb, "OnEnable"); }
            else if (!on && mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
            if (!go.IsLive) StopCoroutines(mb, c => true);
        }

        static void CallAll(string method)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.onEnabledCalled && mb.started) Call(mb, method);
        }

        static object Call(MonoBehaviour mb, string method)
        {
            var h = Known(mb.GetType(), method, 0);
            return h == null ? null : Invoke(mb, h, null);
        }

        /// <summary>FindMethod for the engine's own message names (literals, so looked up by reference).</summary>
        static Handler Known(Type type, string literal, int argCount)
        {
            Dictionary<Type, Handler> byType;
            if (!known.TryGetValue(literal, out byType)) known[literal] = byType = new Dictionary<Type, Handler>();
            Handler h;
            if (!byType.TryGetValue(type, out h)) byType[type] = h = FindMethod(type, literal, argCount);
            return h;
        }
        static readonly Dictionary<object, Dictionary<Type, Handler>> known = new Dictionary<object, Dictionary<Type, Handler>>(ReferenceEqualityComparer.Instance);

        static object Invoke(MonoBehaviour mb, Handler h, object arg)
        {
            try { return h.call(mb, arg); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        /// <summary>Calls a method by name (private included) with no argument or one; false when the script has none.</summary>
        internal static bool CallByName(MonoBehaviour mb, string method, object value)
        {
            Type t = mb.GetType();
            var h = FindMethod(t, method, value != null ? 1 : 0) ?? FindMethod(t, method, value != null ? 0 : 1);
            if (h == null) return false;
            if (value == null && h.argType != null && h.argType.IsValueType) value = Activator.CreateInstance(h.argType);
            Invoke(mb, h, value);
            return true;
        }

        /// <summary>A script method found by name, compiled to a fast call (target, argument) -> result.</summary>
        internal sealed class Handler { public Func<object, object, object> call; public Type argType; }
        static readonly Dictionary<(Type, string, int), Handler> handlers = new Dictionary<(Type, string, int), Handler>();

        /// <summary>Finds an instance method by name on the type or its bases (private included) taking argCount (0 or 1) arguments.</summary>
        internal static Handler FindMethod(Type type, string name, int argCount)
        {
            Handler h;
            if (handlers.TryGetValue((type, name, argCount), out h)) return h;
            MethodInfo m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argCount);
            if (m != null)
            {
                var target = Expression.Parameter(typeof(object));
                var arg = Expression.Parameter(typeof(object));
                var ps = m.GetParameters();
                Expression call = Expression.Call(Expression.Convert(target, m.DeclaringType), m, ps.Select(p => Expression.Convert(arg, p.ParameterType)));
                Expression body = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
                h = new Handler { call = Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile(), argType = ps.Length == 1 ? ps[0].ParameterType : null };
            }
            return handlers[(type, name, argCount)] = h;
        }

        /// <summary>Calls method(arg) on every script of go (disabled ones too, like the engine's physics messages); method is a literal.</summary>
        internal static void Message(GameObject go, string method, object arg)
        {
            if (go == null || go.destroyed) return;
            var list = go.components;
            for (int i = 0; i < list.Count; i++)
            {
                var mb = list[i] as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                var h = Known(mb.GetType(), method, 1);
                if (h != null) Invoke(mb, h, arg);
            }
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, Root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner && which(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waitingFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) co.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object y = co.waitingFor;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (y is WaitForSeconds) return Time.timeD >= co.resumeAt - Eps;
            if (y is Coroutine) return ((Coroutine)y).done;
            return Time.frameCount > co.yieldFrame;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co, phase)) Advance(co);
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = Time.timeD + Math.Max(0, delay) });
        }
        internal static void CancelInvokes(MonoBehaviour mb)
        {
            invokes.RemoveAll(i => i.target == (object)mb);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.at).ToArray())
            {
                if (!invokes.Contains(inv) || Time.timeD < inv.at - Eps) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                // The engine's Invoke calls only methods without parameters. CallByName here also
                // accepts a one-parameter method, passing null or the default value of a value
                // type.
                if (!CallByName(inv.target, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---------------- Destroy ----------------
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0) pendingDestroys.Add(obj);
            else delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }

        static bool dirty;
        static void ProcessDestroys()
        {
            if (dirty) { objects.RemoveAll(o => o.destroyed); behaviours.RemoveAll(b => b.destroyed); dirty = false; }
            if (pendingDestroys.Count == 0 && delayedDestroys.Count == 0) return;
            var due = pendingDestroys.ToList();
            pendingDestroys.Clear();
            foreach (var d in delayedDestroys.ToArray())
                if (Time.timeD >= d.Value - Eps) { due.Add(d.Key); delayedDestroys.Remove(d); }
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var tree = Subtree(go);
                var scripts = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
                foreach (var mb in scripts)
                    if (mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
                foreach (var mb in scripts)
                    if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                go.transform.SetParentRaw(null);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Forget(c);
                }
                dirty = true;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component)
            {
                var c = (Component)obj;
                var mb = c as MonoBehaviour;
                if (mb != null && mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
                if (mb != null && mb.awoken) Call(mb, "OnDestroy");
                if (c.go != null) c.go.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            dirty = true;
            StopCoroutines(mb, co => true);
            CancelInvokes(mb);
        }
    }
}
