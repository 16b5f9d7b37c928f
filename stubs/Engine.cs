// Stand-in for the Unity engine's player loop and scene loading (UnityEngine.SceneManagement): the host
// runs each frame with Engine.RunFrame and builds a level's objects on SceneManager.sceneLoaded.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new();

        private static double time;

        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;
            Wake();
            // In this stub Update also reaches scripts whose enabled is false, unlike Unity, which
            // calls Update only on enabled behaviours.
            foreach (var script in Scripts().Where(s => s.stage == 2))
            {
                script.Call("Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.at <= time && !routine.owner.gameObject.Dead && routines.Remove(routine))
                {
                    Resume(routine.owner, routine.routine);
                }
            }
            Sweep();
            // A loaded level is awake and started before the host's next input, as in the engine.
            if (SceneManager.LoadPending())
            {
                Wake();
                Sweep();
            }
        }

        // Does what a scene file does: fills a script's serialized fields, private ones too.
        public static void Fill(Component target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        public static void Clear()
        {
            GameObject.all.ForEach(g => g.destroyed = true);
            Sweep();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, time + ((routine.Current as WaitForSecondsRealtime)?.waitTime ?? 0f)));
            }
        }

        internal static void Sweep()
        {
            GameObject.all.RemoveAll(g => g.Dead);
            routines.RemoveAll(r => r.owner.gameObject.Dead);
        }

        private static void Wake()
        {
            foreach (var script in Scripts().Where(s => s.stage == 0))
            {
                script.stage = 1;
                script.Call("Awake");
            }
            foreach (var script in Scripts().Where(s => s.stage == 1))
            {
                script.stage = 2;
                script.Call("Start");
            }
        }

        private static List<MonoBehaviour> Scripts() =>
            GameObject.all.Where(g => g.active && !g.Dead).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static int pending = -1;
        private static Scene active;

        /// <summary>
        /// In this stub the event passes only the scene, unlike Unity, whose sceneLoaded also
        /// passes a LoadSceneMode.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        /// <summary>
        /// This stub makes the property settable, unlike Unity, where it is read-only and comes
        /// from the build settings.
        /// </summary>
        public static int sceneCountInBuildSettings { get; set; }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static bool LoadPending()
        {
            if (pending < 0)
            {
                return false;
            }
            foreach (var g in GameObject.all.Where(g => !g.Kept))
            {
                g.destroyed = true;
            }
            Engine.Sweep();
            active.buildIndex = pending;
            pending = -1;
            sceneLoaded?.Invoke(active);
            return true;
        }
    }
}
