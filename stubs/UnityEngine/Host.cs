// Stand-in engine's host API: what the engine's player does (stepping frames, loading scenes,
// keeping PlayerPrefs on disk), for a host program and for tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Destroys every object at once (no callbacks), forgets loaded scenes (registered builders
        // stay), and resets Time, PlayerPrefs (memory and file name) and Random.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
        }

        // One frame: pending scene loads, Start for new scripts, FixedUpdate and physics for each
        // fixed step due, Update, coroutines, LateUpdate, end-of-frame destruction.
        public static void Step(float unscaledDt = 1f / 60f) => Engine.Step(unscaledDt);

        // build makes the scene's objects when SceneManager.LoadScene loads it; it is looked up by the
        // path given to LoadScene, then by the scene name (the path's last part). Objects created
        // while it runs belong to that scene, and their Awake/OnEnable run after it returns.
        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

        // Naming a file loads it if present; Quit writes it after the objects have gone as on an
        // application's quit (OnDisable, OnDestroy).
        public static string PlayerPrefsFile { get => PlayerPrefs.File; set => PlayerPrefs.File = value; }
        public static void Quit()
        {
            Engine.DestroyAll(Engine.objects.FindAll(o => (object)o.transform.parent == null));
            PlayerPrefs.Save();
        }

        // Application.dataPath.
        public static string DataPath { get; set; } = Directory.GetCurrentDirectory();

        // Every live component of type T on scene objects (active or not), in creation order.
        public static List<T> Components<T>()
        {
            var list = new List<T>();
            foreach (GameObject o in Engine.objects)
            {
                if (o.destroyed || o.transform.root.go.isAsset) continue;
                foreach (Component c in o.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list;
        }

        // A template object, like a prefab asset: in no scene, never found, its scripts never run
        // (build it by adding components and children under it); Instantiate makes live copies.
        public static GameObject NewPrefab(string name) => new GameObject(name, true);

        // A call set in the scene editor: counted by GetPersistentEventCount and copied by Instantiate.
        public static void AddPersistentListener(UnityEvent e, UnityAction call) => e.persistent.Add(call);
        public static void AddPersistentListener<T0>(UnityEvent<T0> e, UnityAction<T0> call) => e.persistent.Add(call);
        public static void AddPersistentListener<T0>(UnityEvent<T0> e, UnityAction call) => e.persistent.Add(call);
    }
}
