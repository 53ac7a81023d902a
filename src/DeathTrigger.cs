/*
 * Ends the run when something enters this object's trigger. It freezes time, turns the object red,
 * plays its sound, shows a restart screen built from a Resources prefab, and deactivates every
 * pause menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Input = UnityEngine.Input;
using Button = UnityEngine.UI.Button;

public class DeathTrigger : MonoBehaviour
{
    private GameObject restartUI;
    [SerializeField] AudioSource sfx;
    private GameObject restartScreen;

    Input input;
    Button button;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any AudioSource assigned in the Inspector with this object's own AudioSource.
        sfx = GetComponent<AudioSource>();
        
        Scene scene = SceneManager.GetActiveScene();
        GameObject[] all = FindObjectsOfType<GameObject>();
        restartUI = Resources.Load("UI/UI_Restart") as GameObject;
        restartScreen = Instantiate(restartUI, Vector3.zero, Quaternion.identity);
        // The screen is created hidden when the scene loads, so the trigger only has to activate
        // it.
        restartScreen.SetActive(false);
        
    }

    private void OnTriggerEnter()
    {
        Time.timeScale = 0f;
        
        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.material = Resources.Load("Materials/Red") as Material;
        sfx.Play();
        
        restartScreen.SetActive(true);
        disablePauseMenu();
    }
    void disablePauseMenu() {
        var pause = FindObjectsOfType<UI_Pause>();
        foreach (var ui in pause) {
            ui.gameObject.SetActive(false);
        }
    }
}
