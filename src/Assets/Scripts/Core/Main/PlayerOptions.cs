/*
 * Binds the in-game sliders to mouse sensitivity on nickController and to AudioListener.volume,
 * and saves each value under the PlayerPrefs keys "mouse" and "volume". On Start the saved values
 * are applied back to the controller, the listener, the sliders and the labels. A missing key
 * leaves that setting as it is. Defaults writes 2 and 1 to all four places for the two settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerOptions : MonoBehaviour
{
    public NickController nickController;
    public Slider mouseSlider, volumeSlider;
    public Text sensText, volumeText;

    private float mouseSensitivityDef = 2f;
    private float VolumeDef = 1f;

    private void Start()
    {
        UsersOptions();
    }

    public void MouseSensitivity()
    {
        // The chained assignment applies the slider value and saves it in one step; the label is
        // not refreshed here.
        float mouseSensitivity = nickController.mouseSensitivity = mouseSlider.value;
        PlayerPrefs.SetFloat("mouse", mouseSensitivity);
    }

    public void VolumeLevel()
    {
        float Volume = AudioListener.volume =  volumeSlider.value ;
        PlayerPrefs.SetFloat("volume", Volume);
    }

    public void Defaults()
    {
        float mouseSensitivity = nickController.mouseSensitivity = mouseSensitivityDef ;
        PlayerPrefs.SetFloat("mouse", mouseSensitivity);
        mouseSlider.value = mouseSensitivity;
        SetSensText();

        float Volume = AudioListener.volume = VolumeDef;
        PlayerPrefs.SetFloat("volume", Volume);
        volumeSlider.value =  Volume ;
        SetVolumeText();
    }

    public void UsersOptions()
    {
        // Each key is checked on its own, so a saved volume still loads when no sensitivity was
        // ever stored.
        if (PlayerPrefs.HasKey("mouse"))
        {
            float mouseSensitivity = nickController.mouseSensitivity = PlayerPrefs.GetFloat("mouse");
            mouseSlider.value = mouseSensitivity;
            SetSensText();
        }

        if (PlayerPrefs.HasKey("volume"))
        {
            float Volume = AudioListener.volume = PlayerPrefs.GetFloat("volume");
            volumeSlider.value =  Volume ;
            SetVolumeText();
        }
    }

    public void SetSensText()
    {
       // Rounds to two decimals, e.g. 1.2345 shows "1.23".
       double sensRounded = System.Math.Round(nickController.mouseSensitivity, 2);
       sensText.text = sensRounded.ToString();
    }

    public void SetVolumeText()
    {
       double volumeRounded = System.Math.Round(AudioListener.volume, 1);
       volumeText.text = volumeRounded.ToString();
    }
}
