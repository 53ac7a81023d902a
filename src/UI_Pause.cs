using UnityEngine;
using UnityEngine.UI;

public class UI_Pause : MonoBehaviour
{
    float timeScale;
    GameObject menu;
    bool menuOpen;
    [SerializeField]  Selectable item;

    void Start() {
        // Closing the menu restores this value, so whatever timeScale was at scene start comes
        // back.
        timeScale = Time.timeScale; // stores the base timeScale
        // The menu must be the first child of this object.
        menu = gameObject.transform.GetChild(0).gameObject; // finding the menu object within the gameObject 

        menu.SetActive(false); // disables the gameobject
    }

    private void Update() 
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !menuOpen) { // Toggling the pause menu with keycode ESC. Stops time scale and activates the gameObject so that it is visible on the screen.
            Time.timeScale = 0;
            menu.SetActive(true);
            menuOpen = true;
            // Selecting an item gives keyboard or controller navigation a starting point.
            // OnSelect(null) draws its highlight right away.
            item.Select();
            item.OnSelect(null);

        }
        else if (Input.GetKeyDown(KeyCode.Escape) && menuOpen) { // After the menu is already active, this allows the user to deactivat the game object, open it agian, and continue off of the timeScale that is stored in the variable.
            // The previous timeScale is restored instead of 1, so a scene that starts slowed stays
            // slowed.
            Time.timeScale = timeScale;
            menu.SetActive(false);
            menuOpen = false;
        }
    }
}
