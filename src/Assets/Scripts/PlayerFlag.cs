using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Per-player capture-the-flag state. Team and carry state are SyncVars, so only server-side code
/// changes them and clients react through the CarryFlag hook and the Rpcs.
/// </summary>
public class PlayerFlag : NetworkBehaviour {

	[SyncVar]
	public bool isBlue = false;
	[SyncVar]
	public bool isRed = false;
	/// <summary>
	/// With a hook set, the client runs CarryFlag on change instead of assigning the field, so the
	/// hook must store the value itself (see the first line of CarryFlag).
	/// </summary>
	[SyncVar (hook = "CarryFlag")]
	public bool hasCarryFlag = false;

	public GameObject RedCarryFlag;
	public GameObject BlueCarryFlag;
	public GameObject RedCarryFlagFP;
	public GameObject BlueCarryFlagFP;

	GameObject blueFlag;
	GameObject redFlag;

	public GameObject RedDroppedFlag;
	public GameObject BlueDroppedFlag;

	//announce Text
	[SerializeField]
	private Text announceText;

	//sheild Script
	public SheildHandaler shieldHand;

	public GameObject dFlag;

	//Show announce Text
	IEnumerator announceT(){
		// Must be started with StartCoroutine. It only hides the text, so showing it is left to
		// the caller.
		yield return new WaitForSeconds(2f);
		announceText.enabled = false; //hiden after 2 seconds
	}

	//////// Score Flag and pick up base flag code ///////////////////////////////////////////////
	void OnControllerColliderHit(ControllerColliderHit collision){
		// Commands can only be sent from the local player's object, so other peers' copies ignore
		// their own collisions.
		if(isLocalPlayer){
			if(collision.gameObject.tag == "redflag" && isBlue){ //hit red falg while player blue
				CmdPickUpBaseFlag(); //Cmd for pick up base flag
			}
			if(collision.gameObject.tag == "blueflag" && isRed){ //hit blue flag while player red
				CmdPickUpBaseFlag(); //Cmd for pick up base flag
			}
			if(collision.gameObject.tag == "redbase" && isRed){ //hit redbase while player red
				CmdScore(); //Cmd for score code
			}
			if(collision.gameObject.tag == "bluebase" && isBlue){ //hit bluebase while blue
				CmdScore(); //Cmd for score code
			}
		}
	}
	////////// End of Flag Code /////////////////////////////////////////////////////////////////


	////////// Dropped Flag pickup code //////////////////////////////////////////////////////////
	void OnTriggerEnter(Collider coll){
		// The bool passed names the dropped flag's colour, not the player's team. True means blue.
		if(isLocalPlayer){
			if(coll.gameObject.tag == "reddroppedflag"){//collision with dropped red flag script
				CmdPickupDroppedFlag(false);//Cmd for player pickup flag
			}
			if(coll.gameObject.tag == "bluedroppedflag"){//collision with dropped blue flag code
				CmdPickupDroppedFlag(true);//Cmd for player pickup flag
			}
		}
	}
	////////////////// End of Dropped Flag Code /////////////////////////////////////////////////

	////////// Cmd to pick up base flag //////////////
	[Command]
	public void CmdPickUpBaseFlag(){
		if(isRed && !hasCarryFlag){ //server: carrying red flag
			// This check and the clear below both run on the server. Only one player can take a
			// base flag until it is set back to true.
			if (GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag) { //player checking to make sure no one has other base flag
				GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag = false; //blue flag has not base flag
				hasCarryFlag = true; //has carry flag
				shieldHand.pickUpFlag ();
				GameObject.Find ("_GameManager").GetComponent<GameManager>().PlayerPickUpBaseFlag ("purple");
			}
		}else if(isBlue && !hasCarryFlag){ //server: carrying blue flag
			if (GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag) {
				GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag = false; //red flag has not base flag
				hasCarryFlag = true; //has carry flag
				shieldHand.pickUpFlag ();
				GameObject.Find ("_GameManager").GetComponent<GameManager>().PlayerPickUpBaseFlag ("green");
			}
		}
	}
	//////////// End of cmd for base flag pick up ////////////////

	//////////// Command Score ///////////////

	[Command]
	public void CmdScore(){
		// Touching your own base without carrying a flag does nothing.
		if(isRed && hasCarryFlag){ //red player carrying blue flag
			hasCarryFlag = false; //does not have flag
			GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //blue flag is set back to base
			GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().scorePoints();
		}else if(isBlue && hasCarryFlag){ //blue player carrying the red flag
			hasCarryFlag = false; //does not have flag
			GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //red flag is set back to base
			GameObject.Find ("Red Flag").GetComponent<FlagManager> ().scorePoints();
		}
	}

	//////////// End of Score Command //////////

	//////////// Server drop flag where the player died ///////////////
	[Server]
	public void DieAbove0(Vector3 playerPos){
		// The flag is left on the ground at playerPos. DieBelow0 instead sends it straight back to
		// its base without making a dropped flag.
		if(isRed && hasCarryFlag){ //red player carrying blue flag
			hasCarryFlag = false; //does not have flag
			// Kept in dFlag so CmdResetDroppedFlag and RpcDestroyDFlag can remove it later.
			dFlag = Instantiate (BlueDroppedFlag, playerPos, Quaternion.identity); //spawn dropped blue flag on server
			RpcDropFlag(playerPos); //spawn dropped flag on clients
			GameObject.Find ("_GameManager").GetComponent<GameManager>().BlueFlagOnGround = true; //blue flag is on the ground
		}else if(isBlue && hasCarryFlag){ //blue player carrying red flag
			hasCarryFlag = false; //does not have flag
			dFlag = Instantiate (RedDroppedFlag, playerPos, Quaternion.identity); //spawn dropped red flag on server
			RpcDropFlag(playerPos); //spawn dropped flag on clients
			GameObject.Find ("_GameManager").GetComponent<GameManager>().RedFlagOnGround = true; //red flag is on the ground
		}
	}

	//////////// Server return flag to base when the player died below ///////////////
	[Server]
	public void DieBelow0(){
		if(isRed && hasCarryFlag){ //red player carrying blue flag
			hasCarryFlag = false; //does not have flag
			GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //blue flag is set back to base
		}else if(isBlue && hasCarryFlag){ //blue player carrying red flag
			hasCarryFlag = false; //does not have flag
			GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //red flag is set back to base
		}
	}

	//////////// Command pick up Dropped flag code //////////////////////////
	//pass true then check for blue flag or red flag
	[Command]
	public void CmdPickupDroppedFlag(bool isBlueFlag){
		if(isBlueFlag){//if true is blue flag
			// Relies on Instantiate naming copies with "(Clone)". Find returns the first match, so
			// this assumes at most one dropped flag of each colour. A null result means another
			// player already took it or it was sent home.
			if(GameObject.Find ("Blue Flag(Clone)") == null) return; //already picked up or sent home
			DroppedFlag droppedFlag = GameObject.Find ("Blue Flag(Clone)").GetComponent<DroppedFlag> ();//find dropped blue flag
			bool redeemed = droppedFlag.redeem ();//carryout redeem function in dropped flag script (check if flag for pickup)
			Debug.Log ("Reedeem: " + redeemed);//debug to tell if we can pick it up on server

			// A blue player touching the blue dropped flag returns it to base. A red player picks
			// it up and carries it. Both need redeem() to be true, otherwise the flag stays on the
			// ground.
			if(redeemed && isBlue){//dropped flag is blue and player is blue
				// Dropped flags are created with plain Instantiate, not network-spawned, so every
				// peer holds its own copy. The server destroys its copy here and the Rpc removes
				// the client copies.
				Destroy(droppedFlag.gameObject);//destroy the flag

				RpcDestroyDroppedFlag("Blue Flag(Clone)");

				GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag = true;//set base flag back to true
				GameObject.Find ("_GameManager").GetComponent<GameManager>().BlueFlagOnGround = false;//make sure gameManager knows its back on base
			}else if(redeemed && isRed){//player is red and dropped falg is blue picking up enemy 
				Destroy(droppedFlag.gameObject);//destroy the flag

				RpcDestroyDroppedFlag("Blue Flag(Clone)");

				hasCarryFlag = true;//has carry flag is True
				GameObject.Find ("_GameManager").GetComponent<GameManager>().BlueFlagOnGround = false;//flag is no longer on the ground

				shieldHand.pickUpFlag ();
			}

		}else if(!isBlueFlag){//if rue is false (check for red flag)
			if(GameObject.Find ("Red Flag(Clone)") == null) return; //already picked up or sent home
			DroppedFlag droppedFlag = GameObject.Find ("Red Flag(Clone)").GetComponent<DroppedFlag> ();//find red dropped flag
			bool redeemed = droppedFlag.redeem ();//carry out redeem function for dropped script
			Debug.Log ("Reedeem: " + redeemed);//debug for server log

			if(redeemed && isRed){//dropped falg is red and player is red
				Destroy(droppedFlag.gameObject);//destroy flag

				RpcDestroyDroppedFlag("Red Flag(Clone)");

				GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag = true;//set base flag back to true
				GameObject.Find ("_GameManager").GetComponent<GameManager>().RedFlagOnGround = false;//make sure gameManager knows its back on base
			}else if(redeemed && isBlue){//dropped falg is red and player is blue
				Destroy(droppedFlag.gameObject);//destroy flag

				RpcDestroyDroppedFlag("Red Flag(Clone)");

				hasCarryFlag = true;//has carry flag is True
				GameObject.Find ("_GameManager").GetComponent<GameManager>().RedFlagOnGround = false;//flag is no longer on the ground
				shieldHand.pickUpFlag ();
			} 
		}
	}

	////////////////////// End of Command for pick up dropped flag ////////////////////

	//CarryFlag (hook function for has carryFlag this is a sever to client sync var will trigger before 'if(islocalplayer)'
	void CarryFlag(bool hasCarryFlg){
		// Without this assignment the client's copy keeps the old value, and the checks below
		// would read stale state.
		hasCarryFlag = hasCarryFlg;
		if(hasCarryFlag){//carry flag is true?
			if(isRed){
				GameObject.Find("Red Flag").GetComponent<FlagManager>().PlayerFlagUI(true);//display red carry flag UI
				// Other players see the third-person model. The local player sees the first-person
				// model.
				if (!isLocalPlayer) { //is not local like enable it for others else hid it for me
					BlueCarryFlag.SetActive (true); //set the flag active
				} else {
					BlueCarryFlagFP.SetActive (true); //set the flag active
				}
			}else if(isBlue)
			{
				// Both teams share the Red Flag's FlagManager for this UI. The bool picks the
				// team: true for a red carrier, false for a blue one.
				GameObject.Find("Red Flag").GetComponent<FlagManager>().PlayerFlagUI(false);//display blue carry flag UI
				if (!isLocalPlayer) {//is not local like enable it for others else hid it for me
					RedCarryFlag.SetActive (true); //set the flag active
				} else {
					RedCarryFlagFP.SetActive (true); //set the flag active
				}
			}
		}else if(isRed){
			//hide all the flags
			BlueCarryFlag.SetActive (false);
			BlueCarryFlagFP.SetActive (false);
		} else if(isBlue){
			//hid all the flags
			RedCarryFlag.SetActive(false);
			RedCarryFlagFP.SetActive(false);
		}
	}

	[ServerCallback]
	public void NewPlayer(){
		// Replays the current carry state through the hook on every client, so newly joined
		// players see who is carrying a flag. On a client this method does nothing.
		RpcNewJoinCarryFlag();
	}

	////// Rpc to setup when new player joins the game ////////
	[ClientRpc]
	public void RpcNewJoinCarryFlag(){
		CarryFlag (hasCarryFlag);
	}
	/////// end new player ///////

	////// Drop flag ///////////
	[ClientRpc]
	public void RpcDropFlag(Vector3 dropPos){//function to drop when player died
		if(isRed){//player is red
			// On a host, isServer is true and DieAbove0 has already set dFlag, so a second copy is
			// not made.
			if(!isServer) dFlag = Instantiate (BlueDroppedFlag, dropPos, Quaternion.identity);//spwan dropped blue flag at given position (a host has the server's)
			// Only the dying player's own client tags the dropped flag with its name. Other peers'
			// copies keep the default pName.
			if(isLocalPlayer){//player is local player give dropped flag them name
				dFlag.GetComponent<DroppedFlag>().pName = this.gameObject.name;//give the dropped flag the players name tag
			}
			GameObject.Find ("Red Flag").GetComponent<FlagManager> ().GroundFlagUI(true);//tell both sides someone has dropped the opponents flag

		}else if(isBlue){//player is blue spawn red dropped flag
			if(!isServer) dFlag = Instantiate (RedDroppedFlag, dropPos, Quaternion.identity);//spawn dropped red flag (a host has the server's)
			if(isLocalPlayer){//player is local player give dropped flag them name
				dFlag.GetComponent<DroppedFlag>().pName = this.gameObject.name;//give the dropped flag the players name tag
			}
			GameObject.Find ("Red Flag").GetComponent<FlagManager> ().GroundFlagUI(false);//tell both sides someone has dropped the opponents flag
		}
	}
	//////// End of drop Flag /////////////////////
	//////////// Destroy Dropped Flag Called from cmdPickUpDroppedFlag //////////////////////
	[ClientRpc]
	public void RpcDestroyDroppedFlag(string flagName){
		GameObject destroyFlag = GameObject.Find(flagName); //find dropped flag code
		Destroy(destroyFlag); //destroy dropped flag
	}

	/////////////// End of destroy dropped flag from server ///////////

	///////////// Server team switch code ///////////////////////////////
	[Server]
	public void switchTeam(){
		if(isRed){
			//player is red 
			if(hasCarryFlag){//if player has flag before he swaps teams
				// Sends the carried flag home, otherwise it would stay marked as taken with no
				// carrier.
				GameObject.Find ("Blue Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //give blue flag back to base
			}
			GameObject respawn = GameObject.Find ("_GameManager").GetComponent<GameManager>().blueSpawn;//get balue respawn position
			GameObject.Find ("_GameManager").GetComponent<GameManager>().TeamSwapNumbers(false);//change around red and blues numbers
			GetComponent<PlayerStats>().recallSetSpawn(respawn.transform);//set the players respawn point
			// Clear the carry flag on the server before changing team. The carried flag was
			// already sent home above, so no dropped flag is left behind.
			hasCarryFlag = false;//turn false as when hook is triggered doesnt trigger past flag base rpc code
			isRed = false;//no longer red
			isBlue = true;//player is now blue
			RpcResetCarryFlag();
		}else if(isBlue){
			//player is blue
			if(hasCarryFlag){//if player has flag before he swaps teams
				GameObject.Find ("Red Flag").GetComponent<FlagManager> ().hasBaseFlag = true; //give red flag back to base
			}
			GameObject respawn = GameObject.Find ("_GameManager").GetComponent<GameManager>().redSpawn;//get red respawn position
			GameObject.Find ("_GameManager").GetComponent<GameManager>().TeamSwapNumbers(true);//change around red and blues numbers
			GetComponent<PlayerStats>().recallSetSpawn(respawn.transform);//set the players respawn point
			hasCarryFlag = false;//turn false as when hook is triggered doesnt trigger past flag base rpc code
			isBlue = false;//no longer blue
			isRed = true;//player is now red
			RpcResetCarryFlag();
		}
	}
	//////// End of team switch code ////////////////////////////
	////////// Rpc for color swap and Flag spawn /////////////////////////
	[ClientRpc]
	public void RpcResetCarryFlag(){
		// Hides all four models whatever the team. The hook only hides the flags of whichever team
		// is set when it runs, which may already be the new team after a swap.
		BlueCarryFlag.SetActive(false);//hide all the flags
		RedCarryFlag.SetActive(false);
		BlueCarryFlagFP.SetActive(false);
		RedCarryFlagFP.SetActive(false);
	}
	//////////// End of color swap and flag spawn /////////////////////

	/////// Commands for DieBelow/Die above because of using tag as identifyer and raycats are not synced over the network /////////////
	[Command]
	public void CmdCallDieAbove(Vector3 playerPos){//pass in vector3 of player
		DieAbove0(playerPos);//call die Above function
	}
	[Command]
	public void CmdCallDieBelow(){
		DieBelow0 ();//call die below function
	}

	////// End of Commands for Die Above/Die Below

	////// Rpc to call from command to change the color back to original team color and reset flags /////////
	[ClientRpc]
	public void RpcColor(string teamColor){
		GetComponent<SkinColorChanger>().changeColors(teamColor);
	}

	/// <summary>
	/// Gives other scripts a plain method to call, which then sends the command to the server.
	/// </summary>
	public void CallResetCommand(string colour){ //because we can't send variables from commands on objs we have to create a command function
		CmdResetDroppedFlag(colour);
	}

	[Command]
	void CmdResetDroppedFlag(string color){
		RpcDestroyDFlag();
		// dFlag is only set when this player dropped a flag. Otherwise this destroys nothing.
		Destroy(dFlag);
		GameObject.Find ("_GameManager").GetComponent<GameManager>().resetFlags(color);
	}

	//destroy the dropped flag when player comes with in flag collider
	[ClientRpc]
	void RpcDestroyDFlag(){
		Destroy (dFlag);
	}
	///// End of rpc to change color back and destroy dropped flags ////

	///////// Rpc to call colour change and def setup of player here due to team swapping and Network start not passing data
	[ClientRpc]
	public void RpcNameTag(){
		//color and name code
		GetComponent<SkinColorChanger>().NameTag();
		//end name and color code
	}

	public void HideAllFlags(){//function to hid all the flags
		RedCarryFlag.SetActive(false);
		RedCarryFlagFP.SetActive(false);
		BlueCarryFlag.SetActive(false);
		BlueCarryFlagFP.SetActive(false);
	}

	public bool NetworkhasCarryFlag {
		get { return hasCarryFlag; }
		set { hasCarryFlag = value; }
	}

	public bool NetworkisRed {
		get { return isRed; }
		set { isRed = value; }
	}

	public bool NetworkisBlue {
		get { return isBlue; }
		set { isBlue = value; }
	}

	public void CallRpcColor(string teamColor){
		RpcColor(teamColor);
	}

	public void CallRpcNameTag(){
		RpcNameTag();
	}
}
