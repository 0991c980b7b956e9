// Plain stand-in for the Unity engine (not the engine): its maths, logging, sound, animation,
// sprites, UI text and application, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// In this stub, Quit only raises quitting and then returns, so the program keeps running;
        /// in a Unity player, Quit closes the application.
        /// </summary>
        public static void Quit() => Application.quitting?.Invoke();
    }

    /// <summary>Has no speaker: playing a clip prints that it plays.</summary>
    public class AudioSource : Component
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            this.isPlaying = true;
            Console.WriteLine("(sound: " + this.gameObject.name + ")");
        }
    }

    public class Animator : Component
    {
        protected readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => this.bools[name] = value;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
