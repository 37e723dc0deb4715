/*
 * Maps a volume slider to the mixer's AudioVol parameter and keeps the slider position in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetVolume : MonoBehaviour
{
    [SerializeField] public AudioMixer mixer;

    private Slider volumeSlider;

    public void SetLevel (float sliderValue)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB, and 0.1
        // gives -20 dB.
        mixer.SetFloat("AudioVol", Mathf.Log10(sliderValue) * 20);

        PlayerPrefs.SetFloat("volume", volumeSlider.value);
    }

    private void Start()
    {
        volumeSlider = GetComponent<Slider>();
        // Full volume when none is stored yet.
        volumeSlider.value = PlayerPrefs.GetFloat("volume", 1f);
    }
}
