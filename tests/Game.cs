using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the engine's part for a test: a fresh scene from the build list, and serialized fields
// set as the editor would.
static class Game
{
    public static void Load(string scene)
    {
        SceneManager.buildScenes = new[] { "Main Menu", "Level 1", "Level 2", "Logo" };
        SceneManager.LoadScene(scene);
        Time.timeScale = 1f;
        Time.unscaledDeltaTime = 0.02f;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
        Input.keysDown.Clear();
        Input.buttonsDown.Clear();
        Input.axes.Clear();
    }

    public static T Add<T>(string name, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = new GameObject(name).AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Field(component, field).SetValue(component, value);
        }
        return component;
    }

    public static object Get(object target, string field) => Field(target, field).GetValue(target);

    private static FieldInfo Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
}
