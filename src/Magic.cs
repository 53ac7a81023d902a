/*
 * Loads the scene with the configured build index as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Magic : MonoBehaviour
{
    [SerializeField] private int loadSceneNumber = 1;

    void Start() {
        SceneManager.LoadScene(loadSceneNumber);
    }
}
