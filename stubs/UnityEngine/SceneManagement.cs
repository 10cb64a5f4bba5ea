// Stand-in for the engine's SceneManager: engine scene files are not written, so a scene is a name
// and the objects created for it; the host may register a builder that makes a scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name, path;
        public bool built, unloaded, single;
    }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
        public bool IsValid() => data != null && !data.unloaded;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            if (data == null) return list.ToArray();
            foreach (GameObject o in Engine.objects)
                if (!o.destroyed && o.scene == data && (object)o.transform.parentT == null) list.Add(o);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> loaded = new List<SceneData>();     // the first is the active scene
        static readonly Queue<SceneData> pending = new Queue<SceneData>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad", path = "DontDestroyOnLoad", built = true };
        static SceneData building;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene { data = loaded[index] };
        // Matches the scene's name (the last part of the path given to LoadScene) or its whole path.
        public static Scene GetSceneByName(string name) => new Scene { data = loaded.Find(s => s.name == name || s.path == name) };

        // The scene is valid at once; its objects are made at the start of the next frame. Single
        // then unloads the other loaded scenes (objects kept by DontDestroyOnLoad stay).
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int slash = sceneName.LastIndexOf('/');
            var s = new SceneData { path = sceneName, name = sceneName.Substring(slash + 1), single = mode == LoadSceneMode.Single };
            loaded.Add(s);
            pending.Enqueue(s);
        }

        // The scene leaves the list now; its objects are destroyed at the end of the frame.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData s = loaded.Find(x => x.name == sceneName || x.path == sceneName);
            if (s == null)
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            s.unloaded = true;
            loaded.Remove(s);
            foreach (GameObject root in new Scene { data = s }.GetRootGameObjects()) Object.Destroy(root);
            return new AsyncOperation();
        }

        internal static SceneData SceneForNewObject()
        {
            if (building != null) return building;
            if (loaded.Count == 0) loaded.Add(new SceneData { name = "Main", path = "Main", built = true });
            return loaded[0];
        }

        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                SceneData s = pending.Dequeue();
                if (s.unloaded) continue;
                if (s.single)
                {
                    foreach (SceneData old in loaded.ToArray())
                    {
                        if (old == s || !old.built) continue;
                        old.unloaded = true;
                        loaded.Remove(old);
                        Engine.DestroyAll(new Scene { data = old }.GetRootGameObjects());
                    }
                    loaded.Remove(s);
                    loaded.Insert(0, s);
                }
                s.built = true;
                if (!builders.TryGetValue(s.path, out Action build) && !builders.TryGetValue(s.name, out build))
                {
                    Debug.Log("Scene '" + s.path + "' has no builder; it loads empty.");
                    continue;
                }
                SceneData outer = building;
                building = s;
                Engine.BeginDefer();
                try { build(); }
                catch (Exception e) { Debug.LogException(e); }
                finally
                {
                    Engine.EndDefer();
                    building = outer;
                }
            }
        }

        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            building = null;
        }
    }
}
