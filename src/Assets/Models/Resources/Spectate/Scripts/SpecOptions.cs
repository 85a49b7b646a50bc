/*
 * Keeps the spectator's mouse sensitivity, a slider and a label in step with the PlayerPrefs value
 * under "mouse". Start loads that value if one is saved, MouseSensitivity copies the slider into
 * the controller and saves it, and Defaults puts back 2.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Networking;

public class SpecOptions : MonoBehaviour 
{
	public SpecController specController;
	public Slider mouseSlider;
	public Text sensText;
	private float mouseSensitivityDef = 2f;
	// Use this for initialization
	void Start () 
	{
		UsersOptions ();
	}



	public void MouseSensitivity()
	{
		// The label is not refreshed here; SetSensText has to be called for that.
		float newMouse = specController.mouseSensitivity = mouseSlider.value;
		PlayerPrefs.SetFloat ("mouse", newMouse);
	}

	public void Defaults()
	{
		float newMouse = specController.mouseSensitivity = mouseSensitivityDef;
		PlayerPrefs.SetFloat ("mouse", newMouse);

		mouseSlider.value = newMouse;

		SetSensText ();
	}

	public void UsersOptions()
	{
		// With no saved value, the inspector sensitivity stays and the label is left as is.
		if (PlayerPrefs.HasKey ("mouse")) {
			float newMouse = specController.mouseSensitivity = PlayerPrefs.GetFloat ("mouse");
			mouseSlider.value = newMouse;

			SetSensText ();
		}
	}



	public void SetSensText()
	{
		// Rounded to two places, e.g. 2.3456 is shown as 2.35.
		double roundOff = Math.Round(specController.mouseSensitivity, 2);
		sensText.text = roundOff.ToString();
	}
}
