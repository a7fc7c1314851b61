// Stand-in for the engine's API: the base Object (null-on-destroy, Instantiate by deep copy, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return instanceId; }

        /// <summary>A destroyed object equals null; two objects are equal only when they are the same.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            // Only the destroyed flag makes an object equal null here; in Unity an object with no
            // native counterpart, such as a component created with new, also compares equal to
            // null.
            if (ReferenceEquals(a, null)) return b.destroyed;
            return ReferenceEquals(b, null) && a.destroyed;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        /// <summary>A deep copy: of a GameObject's hierarchy (or a component's, returning its copy), live in the scene.</summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj != null) Engine.ScheduleDestroy(obj, t); }
        /// <summary>Destroys at once instead of at the end of the frame.</summary>
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }

        // ---- Find (active scene objects only) ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }
    }

    /// <summary>Deep copy of objects and hierarchies, the way the engine's serializer clones them.</summary>
    static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> baseTypes = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(ScriptableObject) };

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                var copy = (Object)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            Transform st = sourceRoot.transform;
            if (st.parent != null) { root.transform.localPosition = st.position; root.transform.localRotation = st.rotation; root.transform.localScale = st.lossyScale; }
            Engine.SetAsset(root, false);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObjects(src, null, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is Transform) CopyTransform((Transform)p.Key, (Transform)p.Value);
                else CopyFields(p.Key, p.Value, p.Key.GetType(), map);
                if (p.Key is Behaviour) ((Behaviour)p.Value).enabledFlag = ((Behaviour)p.Key).enabledFlag;
            }
            return root;
        }

        static GameObject CloneObjects(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, true);
            go.tag = src.tag; go.layer = src.layer; go.activeFlag = src.activeSelf;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            map[src] = go;
            foreach (var c in src.components)
            {
                Component nc = c is Transform ? go.transform : go.Attach((Component)Create(c.GetType()));
                map[c] = nc;
                if (nc is MonoBehaviour) Engine.Track((MonoBehaviour)nc);
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            if (parent != null) go.transform.SetParentRaw(parent.transform);
            foreach (Transform child in src.transform.children.ToArray()) CloneObjects(child.gameObject, go, map, pairs);
            return go;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            var rs = s as RectTransform;
            var rd = d as RectTransform;
            if (rs != null && rd != null) { rd.sizeDelta = rs.sizeDelta; rd.offsetMin = rs.offsetMin; rd.offsetMax = rs.offsetMax; }
        }

        static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Copies the fields the engine would save: every field of engine types, public or [SerializeField] ones of scripts.</summary>
        internal static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && !baseTypes.Contains(t); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine ? !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsElement(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Assembly == engineAssembly || !IsSystem(t.Assembly));
        }
        static bool IsElement(Type e) { return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e); }
        static bool IsSystem(Assembly a) { var n = a.GetName().Name; return a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft"); }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy here; Unity's serializer would put a new default
            // instance into a null field whose type is a plain serializable class.
            if (v == null) return null;
            object done;
            if (v is Object) return map.TryGetValue(v, out done) ? done : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (t.IsValueType && (t.Assembly == engineAssembly || IsSystem(t.Assembly))) return v;
            // The map keeps shared references and cycles among plain serializable objects, so two
            // fields that point to one object still point to one copy. Unity's serializer, without
            // SerializeReference, gives each such field its own separate copy.
            if (!t.IsValueType && map.TryGetValue(v, out done)) return done;
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = CopyValue(e.Value, map);
                return nd;
            }
            if (t.Assembly == engineAssembly || IsSerializableType(t))
            {
                object copy = Create(t);
                if (!t.IsValueType) map[v] = copy;
                CopyFields(v, copy, t, map);
                return copy;
            }
            return v;
        }
    }
}
