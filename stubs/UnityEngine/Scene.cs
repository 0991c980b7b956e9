// Plain stand-in for the Unity engine (not the engine): loading a scene and running its frames,
// with the buttons held in each frame and the time it lasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool isLoaded;

        /// <summary>Forgets the last scene, lets build create and wire the new one's objects, then
        /// enables every active object as a scene load does.</summary>
        public static void Load(Action build)
        {
            Scene.isLoaded = false;
            Scene.objects.Clear();
            build();
            Scene.isLoaded = true;
            foreach (GameObject gameObject in Scene.objects.ToArray())
            {
                if (gameObject.transform.parent == null && gameObject.activeSelf)
                {
                    gameObject.Enable();
                }
            }
        }

        /// <summary>One frame: Update on every script of every active object, in creation order.</summary>
        public static void Frame(ICollection<string> held, ICollection<string> pressed, float deltaTime)
        {
            Input.held = held;
            Input.pressed = pressed;
            Time.deltaTime = deltaTime;
            foreach (GameObject gameObject in Scene.objects.ToArray())
            {
                foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (gameObject.activeInHierarchy)
                    {
                        script.Call("Update");
                    }
                }
            }
        }
    }
}

namespace UnityEngine
{
    public static class Input
    {
        internal static ICollection<string> held = new string[0];
        internal static ICollection<string> pressed = new string[0];

        public static bool GetButton(string buttonName) => Input.held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => Input.pressed.Contains(buttonName);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
