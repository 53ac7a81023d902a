using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_Button : MonoBehaviour
{
   public void StartScene(int sceneid) // Starting the very first scene after opening the game. Should have build index 1.
   {
    // timeScale is static and survives scene loads, so every loader resets it after death, goal or
    // pause screens set it to 0.
    Time.timeScale = 1;
        SceneManager.LoadScene(sceneid);
   }
   public void stringScene(string name) {
        Time.timeScale = 1;
        SceneManager.LoadScene(name);
   }
   public void Quit() { // Quitting the game from the build.
        Application.Quit();
   }

   public void NextScene(string level) { // Loads the next scene from one of the doors depending on the "level" name of the door.
        Time.timeScale = 1;
        SceneManager.LoadScene(level);
   }
   public void ReloadScene() { // Restarting the scene after dying, reloads the active scene based on the name of the scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
   }
   public void NextScene_Auto() {
        Time.timeScale = 1;
        // Loads the next entry in the build order. Example: build index 2 loads 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
   }
}
