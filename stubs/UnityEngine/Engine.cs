// Stands in for the Unity engine: its frame loop, time, input, scenes and application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the stand-in: the live scene, and one frame of the engine's loop.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Active objects of the scene and their children; an inactive object hides its children.
        /// </summary>
        internal static IEnumerable<GameObject> live()
        {
            return roots.SelectMany(liveFrom);
        }

        private static IEnumerable<GameObject> liveFrom(GameObject gameObject)
        {
            return gameObject.activeSelf ? gameObject.children.SelectMany(liveFrom).Prepend(gameObject) : Enumerable.Empty<GameObject>();
        }

        /// <summary>
        /// Starts what became live, updates everything, sends trigger hits, then OnGUI; what was
        /// destroyed goes, and a scene asked for replaces this one.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.advance(seconds);
            List<Component> components = live().SelectMany(o => o.components).ToList();
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.call("Start");
            }

            behaviours.ForEach(b => b.call("Update"));
            trigger(components.OfType<Collider>().ToList());
            behaviours.ForEach(b => b.call("OnGUI"));
            roots.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Input.endFrame();
            SceneManagement.SceneManager.endFrame();
        }

        /// <summary>
        /// Boxes that start to overlap send OnTriggerEnter to both objects, when one of them has a
        /// Rigidbody.
        /// </summary>
        private static void trigger(List<Collider> colliders)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!a.overlaps(b))
                    {
                        continue;
                    }

                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.call("OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.call("OnTriggerEnter", a));
                    }
                }
            }

            touching = now;
        }
    }

    /// <summary>
    /// deltaTime is the frame's seconds times timeScale; unscaledTime grows even while time stands.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float timeSinceLevelLoad { get; internal set; }

        public static float unscaledTime { get; private set; }

        internal static void advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += seconds;
        }
    }

    /// <summary>
    /// The two guitar controllers: the host holds buttons and sets axes; an axis not set reads 0.
    /// </summary>
    public static class Input
    {
        public static HashSet<string> buttons = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> heldLastFrame = new HashSet<string>();

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }

        internal static void endFrame()
        {
            heldLastFrame = new HashSet<string>(buttons);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit: the host ends the program.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>
    /// The engine's log is standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene is built by the builder the host registered under its name, at the end of the
    /// frame that asks for it, once the current scene's objects are gone.
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string asked;

        public static string loadedScene { get; private set; }

        public static void LoadScene(string sceneName)
        {
            asked = sceneName;
        }

        internal static void endFrame()
        {
            if (asked == null)
            {
                return;
            }

            Engine.roots.Clear();
            Time.timeSinceLevelLoad = 0f;
            loadedScene = asked;
            asked = null;
            builders[loadedScene]();
        }
    }
}
