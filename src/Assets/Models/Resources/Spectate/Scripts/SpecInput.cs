/*
 * Toggles the spectator's options menu together with cursor lock and movement control, and handles
 * quitting or going back to the main menu. Opening the menu frees the cursor and turns control
 * off; closing it locks the cursor and turns control back on, both through ControlInput.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SpecInput : MonoBehaviour {

	public SpecController specController;
	public GameObject OptionsMenu;
	private bool roundControl = false;



	public void ChangeOptionsMenu()
	{
		if (OptionsMenu.activeInHierarchy) {
			MenuAway ();
		} else {
			MenuHi ();
		}
	}

	public void MenuAway()
	{
		OptionsMenu.SetActive (false);
		ControlInput (true, true);
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
	}

	public void MenuHi()
	{
		OptionsMenu.SetActive (true);
		ControlInput (false, true);
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}

	public void QuitTheGame()
	{
		Application.Quit ();
	}

	public void MainMenu()
	{
		// The two calls on the _AccountDetails object come before the client stops and after the
		// scene load starts.
		GameObject.Find ("_AccountDetails").GetComponent<AccountDetails> ().KeepLoginNetworkMan ();
		NetworkManager.singleton.StopClient ();
		SceneManager.LoadScene ("MainMenu");
		GameObject.Find ("_AccountDetails").GetComponent<AccountDetails> ().Reconnect ();
	}

	public void ControlInput(bool canTheyControl, bool movement)
	{
		
		// Control only changes when roundControl is false and movement is asked for.
		if (!roundControl && movement) {
			specController.canControl = canTheyControl;
		}
	}
}
