/*
 * Loads the scene named in the Inspector as soon as Escape or Space is pressed.
 */
using UnityEngine;

public class Skip : MonoBehaviour
{
    [SerializeField] string sceneName;
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)) {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }
    }
}
