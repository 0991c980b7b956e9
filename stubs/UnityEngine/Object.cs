// Plain stand-in for the Unity engine (not the engine): the objects of a scene, their components
// and their hierarchy, with only the members that the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";

        public static T[] FindObjectsOfType<T>() where T : class
        {
            return Scene.objects.Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>() where T : class => this.gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        // The engine calls a script's own OnEnable and Update, whatever their access.
        internal void Call(string message)
        {
            this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null)?.Invoke(this, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "")
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        /// <summary>
        /// Adding a script here calls no OnEnable, even on an active object in a loaded scene,
        /// whereas Unity calls Awake and OnEnable at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => this.components.OfType<T>().FirstOrDefault();

        /// <summary>Activating an object in a loaded scene enables its scripts and those of its active children.</summary>
        public void SetActive(bool value)
        {
            bool wasActive = this.activeInHierarchy;
            this.activeSelf = value;
            // Deactivating an object calls no OnDisable here, whereas Unity calls it.
            if (!wasActive && this.activeInHierarchy && Scene.isLoaded)
            {
                this.Enable();
            }
        }

        internal void Enable()
        {
            foreach (MonoBehaviour script in this.components.OfType<MonoBehaviour>().ToArray())
            {
                script.Call("OnEnable");
            }
            foreach (Transform child in this.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Enable();
                }
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// This is a plain world position, so children do not move with their parent, unlike with
        /// Unity's Transform.
        /// </summary>
        public Vector3 position;
        public int childCount => this.children.Count;

        public Transform GetChild(int index) => this.children[index];

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }
}
