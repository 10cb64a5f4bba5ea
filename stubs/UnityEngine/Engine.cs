// Stand-in engine core: the frame loop, script lifecycle calls (found by name through reflection),
// coroutines and end-of-frame destruction. Host.cs is its public face.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static long nextId;
        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>(); // by execution order, then creation
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static int deferDepth;

        // ---- lifecycle messages ----
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
            public int order;
        }
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> found = new Dictionary<(Type, string, Type), MethodInfo>();

        static Messages Msg(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            if (messages.TryGetValue(t, out Messages m)) return m;
            var attr = (DefaultExecutionOrderAttribute)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrderAttribute), true);
            m = new Messages
            {
                Awake = FindMessage(t, "Awake", null), OnEnable = FindMessage(t, "OnEnable", null),
                Start = FindMessage(t, "Start", null), Update = FindMessage(t, "Update", null),
                LateUpdate = FindMessage(t, "LateUpdate", null), FixedUpdate = FindMessage(t, "FixedUpdate", null),
                OnDisable = FindMessage(t, "OnDisable", null), OnDestroy = FindMessage(t, "OnDestroy", null),
                order = attr?.order ?? 0,
            };
            messages[t] = m;
            return m;
        }

        // The first declaration walking up from the most derived type: with no parameter, or (when
        // argType is given) with one parameter that accepts argType.
        internal static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            if (found.TryGetValue((type, name, argType), out MethodInfo result)) return result;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && result == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        if (result == null || ps.Length == 1) result = m;
                    }
                }
            found[(type, name, argType)] = result;
            return result;
        }

        // Calls a script method; an exception is logged and the frame goes on. A returned IEnumerator
        // runs as a coroutine.
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try
            {
                // Any lifecycle message that returns an IEnumerator is run as a coroutine here,
                // while Unity allows this for Start but reports an error for an Update that is a
                // coroutine.
                if (m.Invoke(mb, args) is IEnumerator routine && mb.go.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void Added(MonoBehaviour mb)
        {
            mb.order = Msg(mb).order;
            int i = scripts.Count;
            while (i > 0 && scripts[i - 1].order > mb.order) i--;
            scripts.Insert(i, mb);
            if (mb.go.activeInHierarchy) Activate(mb);
        }

        // While a scene builder or Instantiate runs, Awake and OnEnable wait until it is done (so
        // fields are set first), then run by execution order and creation.
        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            while (awakeQueue.Count > 0)
            {
                var batch = awakeQueue.ToArray();
                awakeQueue.Clear();
                Array.Sort(batch, (a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.id.CompareTo(b.id));
                foreach (MonoBehaviour mb in batch) Wake(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (deferDepth > 0) awakeQueue.Add(mb);
            else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Msg(mb).Awake, null);
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, Msg(mb).OnEnable, null);
            }
        }

        static void Sleep(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, Msg(mb).OnDisable, null);
            }
            if (stopCoroutines) StopCoroutines(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || (object)mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else Sleep(mb, false);
        }

        // The object's activeInHierarchy changed: wake or put to sleep the scripts of the objects in
        // its subtree that changed with it.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (nowActive) Activate(mb);
                    else Sleep(mb, true);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeSelfField) ActiveChanged(child.go, nowActive);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) DestroyAll(new[] { go });
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb, true);
                    if (mb.awoken) Call(mb, Msg(mb).OnDestroy, null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Objects that go together (one object, a scene's roots, all on quit): every script among
        // them hears OnDisable, then OnDestroy, before any of them is gone.
        internal static void DestroyAll(IEnumerable<GameObject> roots)
        {
            var all = new List<GameObject>();
            foreach (GameObject go in roots) if (!go.destroyed) Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Sleep(mb, true);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, Msg(mb).OnDestroy, null);
            foreach (GameObject go in roots)
            {
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.go, all);
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroyQueue.FindAll(d => d.at <= Time.now);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.at <= Time.now);
                foreach (var d in due) DestroyNow(d.obj);
            }
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            objects.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(s => s.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- coroutines ----
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        // Runs the coroutine until it yields something to wait on, or ends.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return; }
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other)
                {
                    if (other.done) continue;
                    other.waiters.Add(c);
                }
                // A yielded value that is not an IEnumerator, a Coroutine or a WaitForSeconds
                // resumes after the next frame's Update here, while Unity resumes
                // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
                // next fixed step.
                c.wait = y;
                c.yieldFrame = Time.frame;
                if (y is WaitForSeconds w) c.waitUntil = Time.now + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine w in c.waiters.ToArray())
                if (!w.done && w.wait == c) { w.wait = null; Advance(w); }
            c.waiters.Clear();
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.wait is Coroutine || c.yieldFrame >= Time.frame) continue;
                if (c.wait is WaitForSeconds && Time.now < c.waitUntil) continue;
                c.wait = null;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        static Action<float> physicsStep;
        static bool physicsLooked;

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.enabled && mb.go.activeInHierarchy;

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in scripts.ToArray())
                {
                    if (mb.destroyed || mb.started || !mb.awoken || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.started = any = true;
                    Call(mb, Msg(mb).Start, null);
                }
            }
        }

        static void RunPhase(Func<Messages, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                MethodInfo m = pick(Msg(mb));
                if (m != null && Runs(mb)) Call(mb, m, null);
            }
        }

        internal static void Step(float unscaledDt)
        {
            Time.BeginFrame(unscaledDt);
            SceneManager.ProcessLoads();
            RunStarts();
            if (!physicsLooked)
            {
                physicsLooked = true;
                // Without a Physics2D type that has a static Step(float), no physics step runs in
                // the fixed loop, unlike Unity, which simulates physics after each FixedUpdate
                // pass.
                MethodInfo m = typeof(Engine).Assembly.GetType("UnityEngine.Physics2D")?.GetMethod("Step",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(float) }, null);
                if (m != null) physicsStep = (Action<float>)Delegate.CreateDelegate(typeof(Action<float>), m);
            }
            // The catch-up cap is fixed at a third of a second here, while Unity takes it from
            // Time.maximumDeltaTime, which defaults to about that and can be changed.
            Time.fixedAcc += Math.Min(Time.deltaTime, 1f / 3f);
            while (Time.fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                Time.fixedAcc -= Time.fixedDeltaTime;
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    RunPhase(m => m.FixedUpdate);
                    try { physicsStep?.Invoke(Time.fixedDeltaTime); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            RunPhase(m => m.Update);
            RunCoroutines();
            RunPhase(m => m.LateUpdate);
            Camera.WillRender();
            ProcessDestroys();
        }

        // Everything goes at once, with no callbacks.
        internal static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            awakeQueue.Clear();
            deferDepth = 0;
        }
    }
}
