// Stands in for the Unity engine's scene manager: the scenes of the build list, loaded one at a time.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static int? pending;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) => pending = Engine.Build.FindIndex(s => s.name == sceneName);

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending != null)
                Load(pending.Value);
        }

        // Every object of the old scene goes but those given to DontDestroyOnLoad; the new scene's objects
        // exist before activeSceneChanged is raised.
        internal static void Load(int buildIndex)
        {
            pending = null;
            Engine.Destroy(g => !Engine.Persistent(g));
            Scene previous = active;
            previous.isLoaded = false;
            active = new Scene { name = Engine.Build[buildIndex].name, buildIndex = buildIndex, isLoaded = true };
            Engine.Build[buildIndex].create();
            activeSceneChanged?.Invoke(previous, active);
        }
    }
}
