// Stand-in for the engine's GameObject: a named object holding components, with a transform
// (always a RectTransform), an active flag, tag, layer, and lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal bool isAsset;      // a template made by Host.NewPrefab: never runs, never found
        [NonSerialized] internal SceneData scene;
        [NonSerialized] readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            objName = name;
            isAsset = asset;
            scene = asset ? null : SceneManager.SceneForNewObject();
            // Every object gets a RectTransform here, while the engine gives an object made by new
            // GameObject a plain Transform.
            tr = new RectTransform();
            tr.go = this;
            tr.id = ++Engine.nextId;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, unlike the engine, which throws when the tag is not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tr; (object)t != null; t = t.parentT)
                    if (!t.go.activeSelfField || ((object)t.parentT == null && t.go.isAsset)) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if ((object)GetComponent(rc.type) == null) AddComponent(rc.type);
            var c = (Component)SerialRules.NewInstance(type);
            SerialRules.ApplyDefaults(c, 0);
            Attach(c);
            return c;
        }

        // Adds a component made elsewhere; Awake and OnEnable follow if the object is active.
        internal void Attach(Component c)
        {
            c.go = this;
            c.id = ++Engine.nextId;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Added(mb);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        // Depth first over this object (searched even when inactive) and its active children.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null || !activeInHierarchy) return found;
            foreach (Transform child in tr.children.ToArray())
            {
                found = child.go.activeSelf ? child.go.GetComponentInChildren<T>() : default;
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; (object)t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // The first active object with this name.
        public static GameObject Find(string name)
        {
            // Only the object's own name is compared here, while the engine's Find also accepts a
            // path with slashes and follows it down the hierarchy.
            foreach (GameObject o in Engine.objects)
                if (o.objName == name && o.activeInHierarchy) return o;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject o in Engine.objects)
                if (o.tag == tag && o.activeInHierarchy) list.Add(o);
            return list.ToArray();
        }

        // Calls methodName (any visibility; taking arg, or no parameter) on each enabled MonoBehaviour
        // here. A method returning IEnumerator runs as a coroutine.
        internal void SendMessageInternal(string methodName, object arg)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled) continue;
                MethodInfo m = Engine.FindMessage(mb.GetType(), methodName, arg?.GetType());
                if (m == null) continue;
                Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }
    }
}
