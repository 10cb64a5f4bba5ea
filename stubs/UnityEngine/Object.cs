// Stand-in for the engine's base object: name, Instantiate (copying a hierarchy), Destroy at the end
// of the frame, and destroyed objects that compare equal to null. Also the serializer's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // the serializer markers ([Serializable], [NonSerialized]) are read on purpose

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string objName;

        public string name
        {
            get { return this is Component c && (object)c.go != null ? c.go.objName : objName; }
            set { if (this is Component c && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override string ToString() => (Dead(this) ? "null" : name) + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, worldPositionStays, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, false, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        // Takes effect at the end of the frame in which t seconds of scaled time have passed.
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) Engine.destroyQueue.Add((obj, Time.now + Math.Max(0f, t)));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            // A component, or an object below the root, moves its whole root hierarchy out of
            // scene unloading in this stub, whereas Unity accepts only root objects and components
            // on them, and for any other object it logs a warning and keeps nothing.
            if ((object)go != null) go.transform.root.SetScene(SceneManagement.SceneManager.dontDestroy);
        }

        internal Object CloneShallow() => (Object)MemberwiseClone();
    }

    // Instantiate: copies a GameObject with its children and components, then points references into
    // the copied hierarchy at the copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion rot)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if ((object)src == null)
            {
                // An object that is neither a GameObject nor a component, such as a
                // ScriptableObject, is copied field by field without going deeper. Its arrays,
                // lists and [Serializable] class instances therefore stay shared with the
                // original, unlike Unity, which gives the copy its own copies of the serialized
                // contents.
                Object copy = original.CloneShallow();
                copy.destroyed = false;
                copy.objName = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDefer();
            try
            {
                GameObject root = CopyObjects(src, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
                root.objName = src.objName + "(Clone)";
                Transform t = root.transform, st = src.transform;
                if (pos.HasValue) { t.localPos = pos.Value; t.localRot = rot; }
                else if ((object)parent == null || stays) { t.localPos = st.position; t.localRot = st.rotation; }
                if (stays && (object)parent != null) t.localScl = st.lossyScale;
                if ((object)parent != null) t.SetParent(parent, stays);
                return original is GameObject ? root : (Object)map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CopyObjects(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject(s.objName) { activeSelfField = s.activeSelfField };
            d.tag = s.tag;
            d.layer = s.layer;
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (Component c in s.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)SerialRules.NewInstance(c.GetType());
                d.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in s.transform.children.ToArray())
                CopyObjects(child.go, map).transform.Reparent(d.transform);
            return d;
        }

        // Engine types copy every field not marked [NonSerialized]; game types copy serialized fields.
        static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            for (Type t = s.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = SerialRules.IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !SerialRules.IsSerializedField(f)) continue;
                    f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (SerialRules.IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
                return nl;
            }
            if (v is Delegate dl)
                return dl.Target is Object target && map.TryGetValue(target, out object nt)
                    ? Delegate.CreateDelegate(t, nt, dl.Method) : dl;
            if (SerialRules.IsCustom(t))
            {
                object n = SerialRules.NewInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }

    // Which fields the engine's serializer keeps, and the values it leaves in them.
    internal static class SerialRules
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        internal static bool IsEngine(Type t) => t.Assembly == engineAssembly;
        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Public or [SerializeField], not static, readonly, const or [NonSerialized], of a serializable type.
        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }
        static bool IsElement(Type t) =>
            !t.IsArray && !IsList(t) && (t.IsPrimitive || t.IsEnum || t == typeof(string)
            || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && IsEngine(t)) || IsCustom(t));

        // A [Serializable] class or struct of the game or the engine (not the base library's).
        internal static bool IsCustom(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && (t.Attributes & TypeAttributes.Serializable) != 0;

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Null serialized fields of game types get an empty array or list, "" or a new instance, as the
        // serializer leaves them; null elements of lists of [Serializable] classes get new instances.
        internal static void ApplyDefaults(object o, int depth)
        {
            if (depth > 10) return;
            for (Type t = o.GetType(); t != null && !IsEngine(t) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerializedField(f)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(o);
                    if (v == null)
                    {
                        if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (IsList(ft)) v = Activator.CreateInstance(ft);
                        else if (ft == typeof(string)) v = "";
                        else if (IsCustom(ft) && !ft.IsValueType) { v = NewInstance(ft); ApplyDefaults(v, depth + 1); }
                        else continue;
                        f.SetValue(o, v);
                    }
                    else if (v is IList list && (ft.IsArray || IsList(ft)))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        if (!IsCustom(et) || et.IsValueType) continue;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null) list[i] = NewInstance(et);
                            ApplyDefaults(list[i], depth + 1);
                        }
                    }
                    else if (IsCustom(ft) && !ft.IsValueType) ApplyDefaults(v, depth + 1);
                }
        }
    }
}
