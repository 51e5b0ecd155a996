// Stand-in for Unity's scene manager (namespace UnityEngine.SceneManagement): LoadScene makes the
// named scene active at the end of the frame, destroys the objects not kept by DontDestroyOnLoad,
// and raises sceneLoaded so that the host can build what that scene holds. No scene files.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public bool IsValid()
        {
            return name != null;
        }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "" };
        /// <summary>Raised once a scene has become active; the host builds its objects here.</summary>
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        /// <summary>Host side: makes a scene active at once, as at the start of play.</summary>
        public static void SetActiveSceneName(string sceneName)
        {
            active = new Scene { name = sceneName };
        }

        internal static void FinishLoad(string sceneName)
        {
            foreach (GameObject go in Engine.objects.ToArray().Where(g => g.transform.parent == null && !g.m_DontDestroy))
            {
                Engine.DestroyNow(go);
            }
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            sceneLoaded = null;
        }
    }
}
