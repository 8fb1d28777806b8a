// Stand-in for Unity's UnityEngine.SceneManagement and AsyncOperation (engine host): scenes from the Player's builders, loaded on a later frame.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal LoadSceneMode mode;
        internal int frames = 1;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData d;
        public string name => d?.name;
        public bool isLoaded => d != null && d.loaded;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var op = Queue(sceneName, mode);
            if (op == null) return;
            Host.loads.Remove(op);
            Host.loads.Insert(0, op);
            op.frames = 0;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, mode);

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            if (!Host.sceneBuilders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { scene = sceneName, mode = mode };
            Host.loads.Add(op);
            return op;
        }

        // At the start of a frame: loads count down, then activate in order while allowed (a held one blocks the rest).
        internal static void Process()
        {
            foreach (var op in Host.loads) if (op.frames > 0) op.frames--;
            while (Host.loads.Count > 0 && Host.loads[0].frames == 0 && Host.loads[0].allowSceneActivation)
            {
                var op = Host.loads[0];
                Host.loads.RemoveAt(0);
                Host.LoadNow(op.scene, op.mode);
                op.isDone = true;
            }
        }

        public static Scene GetActiveScene() => new Scene { d = Host.active };
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; Host.active = scene.d; return true; }
        public static Scene GetSceneByName(string name) => new Scene { d = Host.loaded.FindLast(s => s.name == name) };
    }
}
