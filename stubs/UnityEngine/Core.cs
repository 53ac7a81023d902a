// Stand-in for the Unity engine: objects, components and the services that the game's scripts
// call, with no renderer, audio device or editor. A host (the example, the tests) builds the
// scenes, sets the input and sends the messages that the engine would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Clones a GameObject, with its components and children, into the open scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("Instantiate: the original is null");
            }
            GameObject copy = ((GameObject)(Object)original).Clone();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        // The active GameObjects of the open scene, or the components of type T on them.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in SceneManager.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T self)
                {
                    found.Add(self);
                }
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        // An asset loaded by Resources stays out of the scene until it is instantiated.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                SceneManager.objects.Add(this);
            }
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            foreach (GameObject go in SceneManager.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                SendEnable();
            }
        }

        private void SendEnable()
        {
            SendMessage("OnEnable");
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.SendEnable();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        internal void CollectInChildren<T>(List<T> found)
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.CollectInChildren(found);
                }
            }
        }

        // Calls the named method, public or private, on each MonoBehaviour of this object, passing
        // value where the method takes one parameter.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo method = c.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
                    method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    Component clone = c.Copy();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object's components of type T and those of its active children.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            gameObject.CollectInChildren(found);
            return found.ToArray();
        }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // Position only: nothing here rotates, so the local axes are the world axes.
    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 up => Vector3.up;
        public Vector3 right => Vector3.right;
        public Vector3 forward => Vector3.forward;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        // No renderer: nothing is drawn.
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        // The host sets the real length of the frame; deltaTime is that, scaled.
        public static float unscaledDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public enum KeyCode
    {
        Escape,
        Space
    }

    // The host fills these for the frame and clears them before the next.
    public class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    // Reads Resources/<path>.prefab (a GameObject) or Resources/<path>.mat (a Material) beside
    // the program; the asset takes the file's name.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".prefab"))
            {
                return new GameObject(name, false);
            }
            if (File.Exists(file + ".mat"))
            {
                return new Material { name = name };
            }
            return null;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    // No audio device: Play only marks the source as playing.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
