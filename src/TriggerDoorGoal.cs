using UnityEngine;

public class TriggerDoorGoal : MonoBehaviour
{
    AudioSource audio;
    public GameObject obj;

    private void OnTriggerEnter()
    {
        Debug.Log("YOU MADE IT!!");
        audio = GetComponent<AudioSource>();
        // obj must be assigned in the inspector. It is shown while time is frozen.
        obj.SetActive(true);
        Time.timeScale = 0f;
        audio.Play();
        // As behind the death trap's restart screen, deactivated UI_Pause objects stop running
        // Update, so Escape cannot unfreeze time behind this screen.
        foreach (var ui in FindObjectsOfType<UI_Pause>())
        {
            ui.gameObject.SetActive(false);
        }
        
    }
}
