using UnityEngine;		
using UnityEngine.UI;		
using UnityEngine.Networking;

public class FlagManager : NetworkBehaviour {

	[SyncVar (hook = "BaseFlag")] public bool hasBaseFlag = true;

	public bool isPurple;

	public GameObject baseFlag;

	public Score scoreScript;

	//Current Flag Images
	public Image BasePurpleFlag;
	public Image BaseGreenFlag;

	public Image PlayerPurpleFlag;
	public Image PlayerGreenFlag;
	
	public Image GroundPurpleFlag;
	public Image GroundGreenFlag;

	//This is called both when the game starts, and when a new player joins the server.
	public void BaseFlag(bool hasBaseFlg) {
		// UNET calls hooks before the field updates, so the new value must be stored here before
		// it is read.
		hasBaseFlag = hasBaseFlg;
		if (hasBaseFlag) {
			baseFlag.SetActive (true);
			//We could run into errors on Red if it has to wait for the Blue flag before it initializes, so it's called by the Blue flag
			if (isPurple) {
				PurpleIconsDisabled ();
				BasePurpleFlag.enabled = true;
			} else {
				// This needs a scene object named "Red Flag" carrying a FlagManager, and its green
				// icons are the ones updated.
				GameObject.Find ("Red Flag").GetComponent<FlagManager> ().BlueBase ();
			}
		} else {
			baseFlag.SetActive (false);
		}
	}

	//Called when we join a server. If the base flag was already taken, don't let new joiners see it.
	public void NewJoinBaseFlag () {
		if (hasBaseFlag) {
			baseFlag.SetActive (true);
		} else {
			baseFlag.SetActive (false);
		}
	}
	
	void BlueBase () {
		GreenIconsDisabled ();
		BaseGreenFlag.enabled = true;
	}

	//When a team scores
	public void scorePoints () {
		// The "Red Flag" object credits blueScore, and every other name credits redScore.
		if (gameObject.name == "Red Flag") {
			scoreScript.blueScore = scoreScript.blueScore + 1;
		} else {
			scoreScript.redScore = scoreScript.redScore + 1;
		}
	}
	
	//When a team picks up a flag, the player knows which one they have on screen.
	public void PlayerFlagUI (bool isPurple) {
		if (isPurple) {
			GreenIconsDisabled ();
			PlayerGreenFlag.enabled = true;
		} else {
			PurpleIconsDisabled ();
			PlayerPurpleFlag.enabled = true;
		}
	}
	
	//When a team drops a flag on the ground, it is shown on a faraway UI for the other team.
	public void GroundFlagUI (bool isPurple) {
		if (isPurple) {
			GreenIconsDisabled ();
			GroundGreenFlag.enabled = true;
		} else {
			PurpleIconsDisabled ();
			GroundPurpleFlag.enabled = true;
		}
	}
	
	/// <summary>
	/// Each helper clears all three icons of one colour, so at most one state per colour is shown
	/// after the caller enables one.
	/// </summary>
	void PurpleIconsDisabled () {
		BasePurpleFlag.enabled = false;
		PlayerPurpleFlag.enabled = false;
		GroundPurpleFlag.enabled = false;
	}
	
	void GreenIconsDisabled () {
		BaseGreenFlag.enabled = false;
		PlayerGreenFlag.enabled = false;
		GroundGreenFlag.enabled = false;
	}

	public bool NetworkhasBaseFlag {
		get { return hasBaseFlag; }
		set { hasBaseFlag = value; }
	}
}
