// Stand-in for the engine's JsonUtility, on System.Text.Json: JSON of public and [SerializeField]
// fields (not properties) of [Serializable] classes and structs, with arrays, List<T>, primitives,
// strings and enums (as numbers). Fields holding engine Objects are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Letters beyond ASCII (Japanese names) are written as they are, not as \u escapes.
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : ToNode(obj.GetType(), obj, 0).ToJsonString(Options);
        }

        // An empty text gives null (default); malformed JSON throws ArgumentException.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            try
            {
                if (JsonNode.Parse(json) is JsonObject tree) return (T)Populate(SerialRules.NewInstance(typeof(T)), tree);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            throw new ArgumentException("JSON must be an object.");
        }

        // Base class fields first, then the derived class's, in declaration order.
        static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !(SerialRules.IsEngine(t) && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (SerialRules.IsSerializedField(f) && !HoldsObject(f.FieldType)) list.Add(f);
            return list;
        }

        static bool HoldsObject(Type t)
        {
            if (IsArrayOrList(t)) t = ElementType(t);
            return typeof(Object).IsAssignableFrom(t);
        }

        static bool IsArrayOrList(Type t) => t.IsArray || SerialRules.IsList(t);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // A null string is written as "", a null array or list as [], a null object with its defaults.
        static JsonNode ToNode(Type t, object v, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return JsonSerializer.SerializeToNode(v ?? "", t);
            if (IsArrayOrList(t))
            {
                var array = new JsonArray();
                if (v != null)
                    foreach (object x in (IEnumerable)v) array.Add(ToNode(ElementType(t), x, depth + 1));
                return array;
            }
            var o = new JsonObject();
            v = v ?? SerialRules.NewInstance(t);
            if (depth <= 10)
                foreach (FieldInfo f in Fields(v.GetType())) o[f.Name] = ToNode(f.FieldType, f.GetValue(v), depth + 1);
            return o;
        }

        // Fields missing from the JSON keep the values the constructor gave them.
        static object Populate(object target, JsonObject tree)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (tree.TryGetPropertyValue(f.Name, out JsonNode node)) f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target)));
            return target;
        }

        static object ReadValue(JsonNode node, Type t, object existing)
        {
            if (node == null) return existing;
            if (node is JsonObject tree) return Populate(existing ?? SerialRules.NewInstance(t), tree);
            if (!(node is JsonArray items) || !IsArrayOrList(t)) return node.Deserialize(t);
            Type et = ElementType(t);
            Array array = Array.CreateInstance(et, items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(ReadValue(items[i], et, et.IsValueType ? Activator.CreateInstance(et) : null), i);
            return t.IsArray ? array : Activator.CreateInstance(t, array);
        }
    }
}
