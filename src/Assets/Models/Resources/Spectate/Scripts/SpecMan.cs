/*
 * Sets up a networked spectator and lets the local one switch between free flight and the camera
 * of one of four player slots. In Start only the local instance turns off the main camera, enables
 * its own camera, controller and audio listener, locks the cursor and sends its '~'-prefixed
 * account name to the server. Update, FollowPlayer and the Space or click branch share currentCam
 * and currentSpecCamNum, where 0 is free view. LateUpdate runs the Tab scoreboard, asking the
 * server for data on press and then about once a second while held, and shows ping.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;

[NetworkSettings (channel = 0, sendInterval = 1.0f)]

public class SpecMan : NetworkBehaviour {

	public Camera specCam;
	public SpecController specController;
	private string plName = string.Empty;
	int latency;
	public Text latencyText;
	NetworkClient nClient;
	/// <summary>
	/// True when no scoreboard refresh coroutine is waiting; cleared while one waits.
	/// </summary>
	private bool heldDown = true;
	public AudioListener audioListener;
	public SpecInput specInput;
	/// <summary>
	/// Camera of the followed player; null in free view, and compares equal to null once that
	/// player's object is destroyed.
	/// </summary>
	private Camera currentCam;
	/// <summary>
	/// 0 means free view; 1 to 4 match the number key of the followed slot.
	/// </summary>
	private int currentSpecCamNum;

	void Start()
	{
		if (isLocalPlayer) {
			Camera.main.enabled = false;
			audioListener.enabled = true;
			specCam.enabled = true;
			specController.enabled = true;
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
			gameObject.tag = "myPlayer";

			nClient = GameObject.Find ("_NetworkManager").GetComponent<NetworkManager> ().client;


			AccountDetails accDetails = GameObject.Find ("_AccountDetails").GetComponent<AccountDetails> ();
			// The local object is renamed at once, and the Command renames the server's copy to
			// the same name.
			plName = '~' + accDetails.accountName;
			CmdSendSpecName (plName);
			name = plName;

		} else {
			specCam.enabled = false;
			// SeeColors only does work where a server is running, so on a host a remote spectator
			// appearing makes the GameManager recolor everyone.
			SeeColors ();
		}
	}

	void Update()
	{
		if (isLocalPlayer) {
			if (currentSpecCamNum != 0 && currentCam == null) { //the followed player has left: back to free view
				specCam.enabled = true;
				// Every return to free view resets the pitch to 14.59.
				specController.verticalRotation = 14.59f;
				currentSpecCamNum = 0;
			}
			if (currentSpecCamNum != 0) {
				// While following, the spectator object is kept at the followed camera's position
				// and its own camera copies that rotation, even though its camera is off.
				transform.position = currentCam.transform.position;
				specCam.transform.rotation = currentCam.transform.rotation;
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape) && isLocalPlayer) {
			specInput.ChangeOptionsMenu ();
		}

		// Number keys only act while control is on, so not while the options menu is open.
		if (Input.GetKeyDown (KeyCode.Alpha1) && isLocalPlayer && specController.canControl) {
			FollowPlayer (1);
		}
		if (Input.GetKeyDown (KeyCode.Alpha2) && isLocalPlayer && specController.canControl) {
			FollowPlayer (2);
		}
		if (Input.GetKeyDown (KeyCode.Alpha3) && isLocalPlayer && specController.canControl) {
			FollowPlayer (3);
		}
		if (Input.GetKeyDown (KeyCode.Alpha4) && isLocalPlayer && specController.canControl) {
			FollowPlayer (4);
		}
		// GetMouseButton is true on every frame the button is held, but the branch only acts while
		// following a camera.
		if ((Input.GetKeyDown (KeyCode.Space) || Input.GetMouseButton(0)) && isLocalPlayer) {
			if (currentSpecCamNum != 0 && specController.canControl) {
				specCam.enabled = true;
				specController.verticalRotation = 14.59f;
				if (currentCam != null) {
					currentCam.enabled = false;
				}
				currentSpecCamNum = 0;
			} 
		}
	}

	/// <summary>
	/// Slot 1 tries GreenName01 and falls back to PurpleName01, slot 2 does the reverse, and slots
	/// 3 and 4 do the same with the 02 names; pressing the key of the slot already followed returns
	/// to free view. For example, pressing 1 with GreenName01 empty and PurpleName01 set follows
	/// the camera under "@" plus PurpleName01 and sets currentSpecCamNum to 1.
	/// </summary>
	void FollowPlayer(int playerNum)
	{
		if (playerNum == 1 && currentSpecCamNum != 1) {
			string playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().GreenName01;
			if (playerName == string.Empty) {
				playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().PurpleName01;
			}

			// If both names for the slot are empty, nothing changes.
			if (playerName != string.Empty) {
				specCam.enabled = false;
				string newPlayerName = '@' + playerName;
				GameObject specCamObj = GameObject.Find (newPlayerName).GetComponentInChildren<SpecCam> ().gameObject;
				// The old followed camera is switched off before the new one is switched on, so
				// the two are not left on together.
				if (currentCam != null) {
					currentCam.enabled = false;
				}
				currentCam = specCamObj.GetComponent<Camera> ();
				currentCam.enabled = true;
				currentSpecCamNum = 1;
			}
		} else if (playerNum == 1) {
			specCam.enabled = true;
			specController.verticalRotation = 14.59f;
			if (currentCam != null) {
				currentCam.enabled = false;
			}
			currentSpecCamNum = 0;
		}
		if (playerNum == 2 && currentSpecCamNum != 2) {
			string playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().PurpleName01;
			if (playerName == string.Empty) {
				playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().GreenName01;
			}

			if (playerName != string.Empty) {
				specCam.enabled = false;
				string newPlayerName = '@' + playerName;
				GameObject specCamObj = GameObject.Find (newPlayerName).GetComponentInChildren<SpecCam> ().gameObject;
				if (currentCam != null) {
					currentCam.enabled = false;
				}
				currentCam = specCamObj.GetComponent<Camera> ();
				currentCam.enabled = true;
				currentSpecCamNum = 2;
			}
		} else if (playerNum == 2) {
			specCam.enabled = true;
			specController.verticalRotation = 14.59f;
			if (currentCam != null) {
				currentCam.enabled = false;
			}
			currentSpecCamNum = 0;
		}
		if (playerNum == 3 && currentSpecCamNum != 3) {
			string playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().GreenName02;
			if (playerName == string.Empty) {
				playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().PurpleName02;
			}

			if (playerName != string.Empty) {
				specCam.enabled = false;
				string newPlayerName = '@' + playerName;
				GameObject specCamObj = GameObject.Find (newPlayerName).GetComponentInChildren<SpecCam> ().gameObject;
				if (currentCam != null) {
					currentCam.enabled = false;
				}
				currentCam = specCamObj.GetComponent<Camera> ();
				currentCam.enabled = true;
				currentSpecCamNum = 3;
			}
		} else if (playerNum == 3) {
			specCam.enabled = true;
			specController.verticalRotation = 14.59f;
			if (currentCam != null) {
				currentCam.enabled = false;
			}
			currentSpecCamNum = 0;
		}
		if (playerNum == 4 && currentSpecCamNum != 4) {
			string playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().PurpleName02;
			if (playerName == string.Empty) {
				playerName = GameObject.Find ("_GameManager").GetComponent<GameManager> ().GreenName02;
			}

			if (playerName != string.Empty) {
				specCam.enabled = false;
				string newPlayerName = '@' + playerName;
				GameObject specCamObj = GameObject.Find (newPlayerName).GetComponentInChildren<SpecCam> ().gameObject;
				if (currentCam != null) {
					currentCam.enabled = false;
				}
				currentCam = specCamObj.GetComponent<Camera> ();
				currentCam.enabled = true;
				currentSpecCamNum = 4;
			}
		} else if (playerNum == 4) {
			specCam.enabled = true;
			specController.verticalRotation = 14.59f;
			if (currentCam != null) {
				currentCam.enabled = false;
			}
			currentSpecCamNum = 0;
		}
	}

	/// <summary>
	/// ServerCallback skips the body on clients that are not the server, and the explicit check
	/// repeats that guard.
	/// </summary>
	[ServerCallback]
	void SeeColors()
	{
		if (!NetworkServer.active) {
			return;
		}
		GameObject.Find ("_GameManager").GetComponent<GameManager> ().ColorForAll ();
	}

	[Command]
	void CmdLoginMode(string lMode)
	{
		GameObject.Find ("_NetworkManager").GetComponent<NetworkMan> ().spawnMode = "player";
	}

	void LateUpdate()
	{

		// On the Tab press frame the scoreboard opens and the server is asked once to refresh.
		if (Input.GetKeyDown (KeyCode.Tab) && isLocalPlayer) {
			GameObject.Find ("_GameManager").GetComponent<GameManager> ().ScoreboardCanvas.SetActive (true);
			CmdGetScoreboardInfo ();
		}

		if (Input.GetKeyUp (KeyCode.Tab) && isLocalPlayer) {
			GameObject.Find ("_GameManager").GetComponent<GameManager> ().ScoreboardCanvas.SetActive (false);
		}
		// One coroutine at a time sends another request a second later: pressed at 0 s, requests
		// go out at about 0, 1 and 2 s. A coroutine already waiting still sends its request after
		// Tab is released.
		if (Input.GetKey (KeyCode.Tab) && isLocalPlayer) {
			if (heldDown == true) {
				heldDown = false;
				StartCoroutine (updateScoreboard ());
			}
		}
		if (isLocalPlayer) {
			ShowLatency ();
		}
	}

	[Command]
	void CmdGetScoreboardInfo()
	{
		GameObject.Find ("_GameManager").GetComponent<GameManager> ().UpdateTheScoreboardVars();
	}



	IEnumerator updateScoreboard()
	{
		yield return new WaitForSeconds (1);
		heldDown = true;
		CmdGetScoreboardInfo ();
	}

	void ShowLatency()
	{
		if (isLocalPlayer) {
			// nClient is only assigned in Start for the local player, which is why this stays
			// behind isLocalPlayer; the round-trip time is refreshed every frame.
			latency = nClient.GetRTT ();
			latencyText.text = "Ping: " + latency.ToString () + " (ms)";
		}
	}

	[Command]
	void CmdSendSpecName(string nameOfSpec)
	{
		name = nameOfSpec;
	}
}
