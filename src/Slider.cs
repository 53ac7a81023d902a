/*
 * Converts a linear slider value to decibels on the named mixer parameter; 0.1 gives -20 and 1
 * gives 0.
 */
using UnityEngine;
using UnityEngine.Audio;
public class Slider : MonoBehaviour
{
    [SerializeField] AudioMixer mixer;
    [SerializeField] string fader;
    public void setVolume(float sliderValue)
    {
        mixer.SetFloat(fader, Mathf.Log10(sliderValue) * 20);
    }
}
