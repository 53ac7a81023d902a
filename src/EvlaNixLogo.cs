using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

///<summary>
///Class that plays and controls EvlaNix Studios Logo cutscene
///<summary>

public class EvlaNixLogo : MonoBehaviour
{   //Components assigned on Start
    [SerializeField] VideoPlayer video;
    [SerializeField] AudioSource audio;
    /// <summary>
    /// Serialized, so an Inspector value of true skips starting playback.
    /// </summary>
    [SerializeField] bool isPlaying;

    /// <summary>
    /// Runs before the first Update, so both components exist before Play; they must sit on this
    /// GameObject.
    /// </summary>
    void Start()
    {
        //re assigns the fields if gets destroyed and starts again
        video = GetComponent<VideoPlayer>();
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {

        //plays video and audio when loaded if not already playing
        if (isPlaying == false)
        {
            Debug.Log("well?");
            video.Play();
            audio.Play();
            // Set after both calls so they run only once.
            isPlaying = true;
        }

        //Completed EvlaNix Logo cutscene
        if (!(video.isPlaying) & isPlaying != false)
        {
            //loads main menu scene on completion
            SceneManager.LoadScene(0);
        }
    }
}
