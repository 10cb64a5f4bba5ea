// Stand-in for the engine's JsonUtility: JSON of public and [SerializeField] fields (not
// properties) of [Serializable] classes and structs, with arrays, List<T>, primitives, strings
// and enums (as numbers). Fields holding engine Objects are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        // An empty text gives null (default); malformed JSON throws ArgumentException.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            int pos = 0;
            object tree;
            try
            {
                tree = Parse(json, ref pos);
                SkipSpace(json, ref pos);
                if (pos != json.Length) throw new FormatException("text after the end");
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (!(tree is Dictionary<string, object> d)) throw new ArgumentException("JSON must be an object.");
            return (T)Populate(SerialRules.NewInstance(typeof(T)), d);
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
            if (t.IsArray) t = t.GetElementType();
            else if (SerialRules.IsList(t)) t = t.GetGenericArguments()[0];
            return typeof(Object).IsAssignableFrom(t);
        }

        static void WriteObject(StringBuilder sb, object o, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.FieldType, f.GetValue(o), depth + 1);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, Type t, object v, int depth)
        {
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v, Inv).ToString(Inv));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", Inv));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", Inv));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, Inv));
            else if (t.IsArray || SerialRules.IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                if (v != null)
                {
                    bool first = true;
                    foreach (object x in (IEnumerable)v)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteValue(sb, et, x, depth + 1);
                    }
                }
                sb.Append(']');
            }
            else if (depth > 10) sb.Append("{}");
            else WriteObject(sb, v ?? SerialRules.NewInstance(t), depth);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----
        sealed class Number { public string text; }

        static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static object Parse(string s, ref int i)
        {
            SkipSpace(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++;
                SkipSpace(s, ref i);
                if (s[i] == '}') { i++; return d; }
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (s[i] != '"') throw new FormatException("expected a name at " + i);
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    if (s[i++] != ':') throw new FormatException("expected ':' at " + (i - 1));
                    d[key] = Parse(s, ref i);
                    SkipSpace(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == '}') return d;
                    throw new FormatException("expected ',' or '}' at " + (i - 1));
                }
            }
            if (c == '[')
            {
                var list = new List<object>();
                i++;
                SkipSpace(s, ref i);
                if (s[i] == ']') { i++; return list; }
                while (true)
                {
                    list.Add(Parse(s, ref i));
                    SkipSpace(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == ']') return list;
                    throw new FormatException("expected ',' or ']' at " + (i - 1));
                }
            }
            if (c == '"') return ParseString(s, ref i);
            if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
            if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
            if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
            int start = i;
            while (i < s.Length && (char.IsDigit(s[i]) || "+-.eE".IndexOf(s[i]) >= 0)) i++;
            if (i == start) throw new FormatException("unexpected '" + c + "' at " + i);
            return new Number { text = s.Substring(start, i - start) };
        }

        static string ParseString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++;
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, Inv)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            i++;
            return sb.ToString();
        }

        // Fields missing from the JSON keep the values the constructor gave them.
        static object Populate(object target, Dictionary<string, object> d)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (d.TryGetValue(f.Name, out object jv)) f.SetValue(target, ReadValue(jv, f.FieldType, f.GetValue(target)));
            return target;
        }

        static object ReadValue(object jv, Type t, object existing)
        {
            if (jv == null) return existing;
            if (t == typeof(string)) return jv is Number n0 ? n0.text : jv as string ?? existing;
            if (t == typeof(bool)) return jv is bool b ? b : existing;
            if (t.IsEnum)
                return jv is Number ne ? Enum.ToObject(t, long.Parse(ne.text, Inv)) : jv is string es ? Enum.Parse(t, es) : existing;
            if (t.IsPrimitive)
            {
                if (!(jv is Number n)) return existing;
                if (t == typeof(float)) return float.Parse(n.text, NumberStyles.Float, Inv);
                if (t == typeof(double)) return double.Parse(n.text, NumberStyles.Float, Inv);
                return System.Convert.ChangeType(decimal.Parse(n.text, NumberStyles.Float, Inv), t, Inv);
            }
            if (t.IsArray || SerialRules.IsList(t))
            {
                if (!(jv is List<object> items)) return existing;
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList result = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object x = ReadValue(items[i], et, et.IsValueType ? Activator.CreateInstance(et) : null);
                    if (t.IsArray) result[i] = x; else result.Add(x);
                }
                return result;
            }
            if (jv is Dictionary<string, object> d) return Populate(existing ?? SerialRules.NewInstance(t), d);
            return existing;
        }
    }
}
