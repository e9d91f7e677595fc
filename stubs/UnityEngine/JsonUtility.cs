// Stand-in for the Unity engine (UnityEngine.JsonUtility): JSON of the serialized fields (public or [SerializeField])
// of [Serializable] types, with ISerializationCallbackReceiver called around it, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsArray || typeof(IList).IsAssignableFrom(t)) return "{}";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Serialized.NewInstance(type);
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
                obj = ReadInto(doc.RootElement, obj, 0);
            }
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using var doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, objectToOverwrite, 0);
        }

        // ---- writing ----
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (var fi in Serialized.Fields(obj.GetType()))
            {
                w.WritePropertyName(PropName(fi));
                WriteValue(w, fi.GetValue(obj), fi.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static string PropName(FieldInfo fi)
        {
            var n = fi.Name;
            // Unity's JsonUtility keys a field behind an auto-property by its full backing-field
            // name, such as "<Speed>k__BackingField". This stub cuts that down to "Speed". So JSON
            // written or read here for such fields uses different keys than Unity's.
            if (n.StartsWith("<") && n.EndsWith(">k__BackingField")) n = n.Substring(1, n.IndexOf('>') - 1);
            return n;
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0); w.WriteEndObject(); return; }
            var et = ElementType(t);
            if (et != null)
            {
                w.WriteStartArray();
                if (v != null && depth <= MaxDepth) foreach (var e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null)
            {
                if (depth > MaxDepth) { w.WriteStartObject(); w.WriteEndObject(); return; }
                v = Serialized.NewInstance(t);
            }
            if (depth > MaxDepth) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, depth);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // ---- reading ----
        static object ReadInto(JsonElement e, object obj, int depth)
        {
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var fi in Serialized.Fields(obj.GetType()))
                {
                    if (!e.TryGetProperty(PropName(fi), out var pe)) continue;
                    var cur = fi.GetValue(obj);
                    if (TryRead(pe, fi.FieldType, cur, depth + 1, out var nv)) fi.SetValue(obj, nv);
                }
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            return obj;
        }

        static bool TryRead(JsonElement e, Type t, object current, int depth, out object value)
        {
            value = null;
            try
            {
                if (t == typeof(string))
                {
                    if (e.ValueKind == JsonValueKind.String) value = e.GetString();
                    else if (e.ValueKind == JsonValueKind.Number || e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) value = e.GetRawText();
                    else return false;
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) { value = e.GetBoolean(); return true; }
                    if (e.ValueKind == JsonValueKind.Number) { value = e.GetDouble() != 0; return true; }
                    return false;
                }
                if (t.IsEnum || t.IsPrimitive || t == typeof(decimal))
                {
                    double d;
                    if (e.ValueKind == JsonValueKind.Number) d = e.GetDouble();
                    else if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var pd)) d = pd;
                    else return false;
                    if (t.IsEnum) { value = Enum.ToObject(t, (long)d); return true; }
                    if (t == typeof(float)) value = (float)d;
                    else if (t == typeof(double)) value = d;
                    else if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out var l)) value = l;
                    else if (t == typeof(ulong) && e.ValueKind == JsonValueKind.Number && e.TryGetUInt64(out var ul)) value = ul;
                    else value = Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                    return true;
                }
                if (typeof(Object).IsAssignableFrom(t)) return false;
                var et = ElementType(t);
                if (et != null)
                {
                    if (e.ValueKind != JsonValueKind.Array) return false;
                    var list = new List<object>();
                    foreach (var ie in e.EnumerateArray())
                        list.Add(TryRead(ie, et, null, depth + 1, out var iv) ? iv : (et.IsValueType ? Activator.CreateInstance(et) : null));
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(et, list.Count);
                        for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
                        value = a;
                    }
                    else
                    {
                        var l2 = (IList)Activator.CreateInstance(t);
                        foreach (var o in list) l2.Add(o);
                        value = l2;
                    }
                    return true;
                }
                if (e.ValueKind != JsonValueKind.Object || depth > MaxDepth) return false;
                var target = current ?? Serialized.NewInstance(t);
                value = ReadInto(e, target, depth);
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
