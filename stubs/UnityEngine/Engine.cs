// Stands in for the Unity engine's player loop, with Time and Debug, and gives the host program what the
// engine's own start-up does: the build list, a fresh start and the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Engine
    {
        public const float FixedDeltaTime = 0.02f;
        static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        // The build list, in build order: each scene's name and the function that creates its objects.
        public static readonly List<(string name, Action create)> Build = new List<(string, Action)>();

        // The live objects, oldest first.
        public static IReadOnlyList<GameObject> Objects => objects;

        // Takes an object out of every scene, to serve as a prefab for Instantiate.
        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            return original;
        }

        // Everything destroyed, time at 0, inputs cleared, build index 0 loaded.
        public static void Restart()
        {
            Destroy(g => true);
            frame = 0;
            Time.time = 0;
            Input.Hold(new Dictionary<string, float>());
            Physics2D.Reset();
            SceneManager.Load(0);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.time = ++frame * FixedDeltaTime;
                List<MonoBehaviour> fresh;
                while ((fresh = Scripts().Where(s => !s.started).ToList()).Count > 0)
                    foreach (var script in fresh)
                    {
                        script.started = true;
                        script.Send("Start");
                    }
                foreach (var script in Scripts())
                    script.Send("FixedUpdate");
                Physics2D.Step(FixedDeltaTime);
                foreach (var script in Scripts())
                    script.Send("Update");
                foreach (var call in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList())
                {
                    invokes.Remove(call);
                    call.target.Send(call.method);
                }
                Destroy(g => doomed.Any(d => Under(g, d)));
                doomed.Clear();
                Input.EndFrame();
                SceneManager.LoadPending();
            }
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Under(GameObject g, GameObject root)
        {
            for (var t = g.transform; !ReferenceEquals(t, null); t = t.parent)
                if (ReferenceEquals(t.gameObject, root))
                    return true;
            return false;
        }

        internal static bool Persistent(GameObject g) => objects.Any(p => p.persistent && Under(g, p));

        // Sends OnDestroy, then takes the objects and their pending calls away.
        internal static void Destroy(Func<GameObject, bool> which)
        {
            var dead = objects.Where(which).ToList();
            foreach (var script in dead.SelectMany(g => g.components).OfType<MonoBehaviour>())
                script.Send("OnDestroy");
            foreach (var g in dead)
            {
                objects.Remove(g);
                foreach (var c in g.components.Prepend<Object>(g))
                    c.destroyed = true;
            }
            invokes.RemoveAll(c => c.target.destroyed);
        }
    }
}
