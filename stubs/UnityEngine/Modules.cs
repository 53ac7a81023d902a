// Stand-in for the Unity engine: scenes, UI selection, video and the audio mixer, with no
// renderer, video or audio device.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Set by the host: the scene names in build order.
        public static string[] buildScenes { get; set; } = new string[0];

        // Raised after each load, for the host to build the scene's objects.
        public static event Action<Scene> sceneLoaded;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static Scene active = new Scene { name = "", buildIndex = -1 };

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Length)
            {
                Console.Error.WriteLine("LoadScene: no scene at build index " + sceneBuildIndex);
                return;
            }
            Load(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            int index = Array.IndexOf(buildScenes, sceneName);
            if (index < 0)
            {
                Console.Error.WriteLine("LoadScene: '" + sceneName + "' is not in the build list");
                return;
            }
            Load(index);
        }

        // Single mode: the previous scene's objects are unloaded.
        private static void Load(int buildIndex)
        {
            objects.Clear();
            active = new Scene { name = buildScenes[buildIndex], buildIndex = buildIndex };
            sceneLoaded?.Invoke(active);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class EventSystem : MonoBehaviour
    {
        // The first active EventSystem of the open scene.
        public static EventSystem current
        {
            get
            {
                EventSystem[] all = FindObjectsOfType<EventSystem>();
                return all.Length > 0 ? all[0] : null;
            }
        }

        public GameObject currentSelectedGameObject { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Selectable : MonoBehaviour
    {
        public void Select()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null)
            {
                eventSystem.currentSelectedGameObject = gameObject;
            }
        }

        // No renderer: there is no highlight to draw.
        public virtual void OnSelect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
    }
}

namespace UnityEngine.Video
{
    // No video device: Play and Stop only mark the player; Stop stands for the clip's end.
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Audio
{
    // Holds the exposed parameters by name; no audio device hears them.
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
