// Stand-in for the engine's API: JsonUtility over the saved fields (public or [SerializeField]) of [Serializable] types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        /// <summary>The fields the engine saves, base class first.</summary>
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !engineBases.Contains(t); t = t.BaseType) chain.Insert(0, t);
            fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(Cloner.IsSerialized).ToArray();
            return fieldCache[type] = fields;
        }

        // ---------------- writing ----------------
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
                foreach (var f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
        {
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)v); return;
                case TypeCode.String: w.WriteStringValue((string)v ?? ""); return;
                case TypeCode.Single: case TypeCode.Double:
                    double d = Convert.ToDouble(v);
                    if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNumberValue(0);
                    else if (type == typeof(float)) w.WriteNumberValue((float)v); else w.WriteNumberValue(d);
                    return;
                case TypeCode.UInt64: w.WriteNumberValue((ulong)v); return;
                case TypeCode.Char: case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(v)); return;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v == null ? 0 : ((Object)v).GetInstanceID());
                w.WriteEndObject();
                return;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, element, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Create(type), type, depth + 1);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static object Create(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
        }

        // ---------------- reading ----------------
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Reading is offered only as FromJsonOverwrite in this stub; Unity also has FromJson,
            // which builds a new object from the text.
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (json == null || json.Trim().Length == 0) return;
            Read(json, objectToOverwrite);
        }

        static void Read(string json, object target)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Fill(doc.RootElement, target, target.GetType());
            }
        }

        static void Fill(JsonElement e, object target, Type type)
        {
            foreach (var f in Fields(type))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v)) f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object ReadValue(JsonElement e, Type type, object existing)
        {
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(type, e.GetString(), true);
                return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            }
            if (type.IsPrimitive)
            {
                if (e.ValueKind != JsonValueKind.Number) return existing;
                if (type == typeof(float)) return e.GetSingle();
                if (type == typeof(double)) return e.GetDouble();
                if (type == typeof(ulong)) return e.GetUInt64();
                long l;
                return Convert.ChangeType(e.TryGetInt64(out l) ? l : (long)e.GetDouble(), type);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                var items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var item in e.EnumerateArray()) items.Add(ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
                if (type.IsArray)
                {
                    var a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return existing;
            object obj = existing ?? Create(type);
            Fill(e, obj, type);
            return obj;
        }
    }
}
