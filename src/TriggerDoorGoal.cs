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
        
    }
}
