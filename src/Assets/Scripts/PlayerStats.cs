using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayerStats : NetworkBehaviour{
	[SyncVar]
	public Vector3 spawnPos;
	[SyncVar]
	public Quaternion spawnRot;

	public Vector3 fspawnPos;
	public Quaternion fspawnRot;

	public GameObject DamagedInd;

	[SyncVar]
	public int currentHealth;
	private int maxHealth = 100;
	private int oldHealth;

	[SyncVar]
	public int deaths;

	[SyncVar]
	public int kills;

	private bool canDie;

	private bool firstSpawn = true;

	public WeaponSelect weaponSelect;

	//Shields Health
	[SyncVar]
	public int maxShieldHealth = 200;

	[SyncVar]
	public int currentShieldHealth = 0;


	public SheildHandaler shieldHand;
	public float timer; //sheild regen timer


	public int placeAbleHealth;
	public GameObject placeAble;


	[SyncVar]
	public  int charges = 0;

	public NickController nickController;
	private int shieldHealthSave;
	private bool decayOn = false;



	public MeshRenderer[] Graphics;
	public CharacterController cc;

	//UI elements
	public Slider healthSlider;
	public Slider shieldSlider;
	public Text healthText;
	public Text shieldText;
	public CanvasGroup PlayerHud;
	public GameObject teamSelectCanvas;
	private bool teamSelectShown = false;
	public bool hasPickedTeam = false;
	public Text purplePlayerCount;
	public Text greenPlayerCount;
	public Text chargeText;

	private Dictionary<string, int> playersHitBy = new Dictionary<string, int>();
	private string lastPlayerToHit = "";

	//hud kill and assist indicators
	public Text KillText;
	public Text AssistText;

	[SyncVar]
	public int clonerCharges = 1;
	public GameObject clonePSpawnObj;
	public GameObject cloneGSpawnObj;
	public GameObject SpawnedClone;

	void Update(){ //networking shenanigans to damage a ui thats actually in scene
		// Only a drop in health flashes the indicator on the local player; rises from regen just
		// update oldHealth.
		if(oldHealth != currentHealth ){ //damage taken
			if(isLocalPlayer){
				if(oldHealth > currentHealth){
					DamagedInd.SetActive(true);
					StartCoroutine("DamagedIndi" , 0.15f);
				}
			}
			oldHealth = currentHealth;
		}

		if(isLocalPlayer){ //send the ui stuff
			if(!hasPickedTeam){
				//player counts are fetched because you can only join if the team has below 5 players
				purplePlayerCount.text= "Player Count: " + GameObject.Find("_GameManager").GetComponent<GameManager>().purplePlayers.ToString();
				greenPlayerCount.text= "Player Count: " + GameObject.Find("_GameManager").GetComponent<GameManager>().greenPlayers.ToString();
			}

			// The first frame turns the canvas on; the next frame, seeing it active, marks it
			// shown, so the menu is forced open only once.
			if(!teamSelectShown){
				if(!teamSelectCanvas.activeInHierarchy){
					teamSelectCanvas.SetActive(true);
				} else {
					teamSelectShown = true;
				}
			}

			if(firstSpawn){ //move the player to the first spawn once
				firstSpawn = false;
				FirstSpawn(); //spawn the player to the right side
			}

			//HUD values serversided are posted to the canvases values
			healthSlider.value = (float)currentHealth / maxHealth; // hp 
			healthText.text = currentHealth.ToString();
		
			if(shieldHand.hasShield){
				shieldSlider.value = (float)currentShieldHealth / maxShieldHealth; // hp
				shieldText.text = currentShieldHealth.ToString();
				if(shieldHand.shieldName =="capture"){ //cap sheild uses num on ui to reflect charge amounts
					chargeText.text = charges.ToString();
				}
				if(shieldHand.shieldName =="speed"){ //nick uses num on ui to reflect charge amounts
					chargeText.text = nickController.speedCharges.ToString();
				}
				if(shieldHand.shieldName =="clone"){ //cloning uses num on ui to reflect charge amounts
					chargeText.text = clonerCharges.ToString();
				}

			}
		}

		// Runs on every instance; on the server this drops any kill or assist bonus that would
		// lift cloner charges above 1.
		if(clonerCharges > 1){ //cant have more then 1
			clonerCharges=1;
		}
		if (runTimer){
			timer += Time.deltaTime;
		}
	}

	public void NewRoundSelectTeam(){
		if(isLocalPlayer){
			teamSelectCanvas.SetActive(true);
		}
	}

	[ServerCallback]
	void OnTriggerEnter(Collider other){ //THIS HOLDS ALL THE SHIELD PICKUP CODE
		if(!NetworkServer.active){
			return;
		}
		if(other.gameObject.name =="g1" && currentShieldHealth < maxShieldHealth ){ //green pickups
			// PickupPickup decides whether the pickup is available; the shield is only raised when
			// it returns true.
			bool pickUp = GameObject.Find("_GameManager").GetComponent<GameManager>().PickupPickup("g1");
			if(pickUp){

				// Each pickup adds half the max. With max 200 and current 150, 150 + 100 > 200, so
				// it clamps to 200. The outer check skips pickups while already full.
				if(currentShieldHealth + maxShieldHealth/2 > maxShieldHealth){ //dont go over max
					currentShieldHealth = maxShieldHealth;
				} else { //cant go over max, code stops it but server and client still see missing numbers appear for shield due to latency
					currentShieldHealth = currentShieldHealth + maxShieldHealth/2;
				}
				weaponSelect.RpcShieldAlive(); //call this function to keep everything consistent
			}
		}
		if(other.gameObject.name =="g2" && currentShieldHealth < maxShieldHealth ){ //same as above
			bool pickUp = GameObject.Find("_GameManager").GetComponent<GameManager>().PickupPickup("g2");
			if(pickUp){
				if(currentShieldHealth + maxShieldHealth/2 > maxShieldHealth){
					currentShieldHealth = maxShieldHealth;
				} else {
					currentShieldHealth = currentShieldHealth + maxShieldHealth/2;
				}
				weaponSelect.RpcShieldAlive();
			}
		}
		if(other.gameObject.name =="p1" && currentShieldHealth < maxShieldHealth ){ //purple pickups
			bool pickUp = GameObject.Find("_GameManager").GetComponent<GameManager>().PickupPickup("p1");
			if(pickUp){
				if(currentShieldHealth + maxShieldHealth/2 > maxShieldHealth){
					currentShieldHealth = maxShieldHealth;
				} else {
					currentShieldHealth = currentShieldHealth + maxShieldHealth/2;
				}
				weaponSelect.RpcShieldAlive();
			}
		}
		if(other.gameObject.name =="p2" && currentShieldHealth < maxShieldHealth ){ //same as above
			bool pickUp = GameObject.Find("_GameManager").GetComponent<GameManager>().PickupPickup("p2");
			if(pickUp){
				if(currentShieldHealth + maxShieldHealth/2 > maxShieldHealth){
					currentShieldHealth = maxShieldHealth;
				} else {
					currentShieldHealth = currentShieldHealth + maxShieldHealth/2;
				}
				weaponSelect.RpcShieldAlive();
			}
		}
	}



	IEnumerator healthRegen(){
		yield return new WaitForSeconds(.25f);
		// The timer counts up only from the first hit, so regen starts 4 seconds after the last
		// damage. One point every 0.25 s gives 4 health per second: 60 to 100 takes 10 s.
		if(currentHealth < maxHealth  && timer >= 4){
			currentHealth = currentHealth + 1; 
			// Any regen tick clears the assist record, so damage dealt before a recovery earns no
			// assist.
			playersHitBy.Clear();
			lastPlayerToHit = "";
		}
		// Re-queues itself for as long as this behaviour runs; it is only started from SetDefaults
		// on the server.
		StartCoroutine(healthRegen());
	}

	void Awake(){
		SetDefaults();
	}

	[ServerCallback]
	public void SetDefaults(){ //set everything up! incl coroutines
		if(!NetworkServer.active){
			return;
		}
		currentHealth = maxHealth;
		StartCoroutine(healthRegen());
	}
		
	private bool runTimer = false;

	[SyncVar] //-------------------------------NETWORKING-DEATH/////////////////////
	public string trueName = "";

	public void TakeDamage(int _amount, string playerID) { //take dmg (there is three versions, server, nonserver, local (for sheilds))
		if(canDie){
			currentHealth -= _amount;
			timer = 0;
			runTimer = true;
			if(!string.IsNullOrEmpty(playerID)) {
				lastPlayerToHit = playerID;
				if(playersHitBy.ContainsKey(playerID)) {
					playersHitBy[playerID] += _amount;
				}
				else {
					playersHitBy.Add(playerID, _amount);
				}
			}
		}
		// The canDie check makes death fire once: it is cleared below and stays false until
		// CmdCanDie or spawnI sets it, so hits landing before then neither lower health nor repeat
		// the death.
		if(currentHealth <= 0 && canDie == true) { //if not shielddie instead
			RpcKillPlaceAble();
			canDie = false;
			deaths = deaths + 1; // you died yeah
			clonerCharges = 1;
			Vector3 currentPos = gameObject.transform.position;

			bool hitGround = testGround(currentPos);
			// Health and shield are refilled before RpcDie, so clients get the reset values along
			// with the death.
			currentHealth = maxHealth; //reset values
			currentShieldHealth = maxShieldHealth;
			charges = 0;
			shieldHand.absorbCharge = 0;
			if(!hitGround){
				GetComponent<PlayerFlag>().DieBelow0();
				RpcDie(currentPos, false); 
				
			} else {
				GetComponent<PlayerFlag>().DieAbove0(currentPos);
				RpcDie(currentPos, true);
			}
			shieldHand.shieldoutf = false;
			shieldHand.shieldoutl = false;
			shieldHand.shieldoutr = false;

			// Self-damage and ID-less damage give no kill here; attacker IDs must match scene
			// object names for GameObject.Find.
			if(playerID != gameObject.name && playerID != "") {
				PlayerStats stats = GameObject.Find(playerID).GetComponent<PlayerStats>();
				stats.kills = stats.kills + 1;
				stats.RpcShowKillInd();
				stats.clonerCharges = stats.clonerCharges + 1;
				foreach(KeyValuePair<string, int> hitBy in playersHitBy) {
					// Assist needs 75 or more total damage from one attacker since the last regen
					// tick or death, for example 40 + 40 = 80 counts and 70 does not.
					if(hitBy.Value >= 75) {
						if(hitBy.Key != playerID) {
							PlayerStats assister = GameObject.Find(hitBy.Key).GetComponent<PlayerStats>();
							assister.kills = assister.kills + 1;
							assister.clonerCharges = assister.clonerCharges + 1;
							assister.RpcShowAssistInd();
						}
					}
				}
			}
			// Damage with no attacker ID, such as CmdSendDamage or recall, credits the kill to the
			// last attacker, if there is one.
			if(string.IsNullOrEmpty(playerID) && lastPlayerToHit != "") {
				PlayerStats stats = GameObject.Find(lastPlayerToHit).GetComponent<PlayerStats>();
				lastPlayerToHit = "";
				stats.kills = stats.kills + 1;
				stats.clonerCharges = stats.clonerCharges + 1;
				stats.RpcShowKillInd();
			}
			if(shieldHand.shieldName == "capture")
			{
				decayOn = false;
			}
			if(SpawnedClone != null){
				NetworkServer.Destroy(SpawnedClone);
			}
			GameObject.Find("_GameManager").GetComponent<GameManager>().UpdateTheScoreboardVars();
			playersHitBy.Clear();
			lastPlayerToHit = "";

		}
	}

	[ServerCallback]
	public void ResetPlayer() {
		RpcKillPlaceAble();
		deaths = deaths + 1; // you died yeah
		clonerCharges = 1;
		Vector3 currentPos = gameObject.transform.position;
		nickController.speedCharges = 0;
		bool hitGround = testGround(currentPos);
		currentHealth = maxHealth; //reset values
		currentShieldHealth = maxShieldHealth;
		charges = 0;
		shieldHand.absorbCharge = 0;
		if(!hitGround){
			GetComponent<PlayerFlag>().DieBelow0();
			RpcDie(currentPos, false); 
			
		} else {
			GetComponent<PlayerFlag>().DieAbove0(currentPos);
			RpcDie(currentPos, true);
		}
		shieldHand.shieldoutf = false;
		shieldHand.shieldoutl = false;
		shieldHand.shieldoutr = false;
		if(shieldHand.shieldName == "capture")
		{
			decayOn = false;
		}
		if(SpawnedClone != null){
			NetworkServer.Destroy(SpawnedClone);
		}
		GameObject.Find("_GameManager").GetComponent<GameManager>().UpdateTheScoreboardVars();

	}

	[ClientRpc]
	private void RpcShowKillInd() { //kill indicator on hud
		if(isLocalPlayer) {
			StartCoroutine(killInd());
		}
	}

	[ClientRpc]
	private void RpcShowAssistInd() { //assist indicator on hud
		if(isLocalPlayer) {
			StartCoroutine(assistInd());
		}
	}

	private IEnumerator killInd() {
		KillText.enabled = true;
		yield return new WaitForSeconds(1.5f);
		KillText.enabled = false;

	}

	private IEnumerator assistInd() {
		AssistText.enabled = true;
		yield return new WaitForSeconds(1.5f);
		AssistText.enabled = false;
	}


	public void ShieldTakeDamage(int _amount){ //take shield dmg (there is three versions, server, nonserver, local (for sheilds))
			if(canDie == true){
				// Clamps at 0, for example 30 shield hit for 50 becomes 0.
				if(currentShieldHealth - _amount < 0){ //shieldhealth cant go below 0
					currentShieldHealth = 0;
				} else {
					currentShieldHealth = currentShieldHealth - _amount; //shield damage
				}
			}
		// Runs whenever the shield is at 0, even if the damage was ignored because canDie was
		// false.
		if(currentShieldHealth <= 0){
			shieldHand.shieldoutf = false; //delete the gun
			shieldHand.shieldoutl = false;
			shieldHand.shieldoutr = false;
			RpcShieldDie(); //need to call this to sync the sh
		}
	}
	[ClientRpc]
	private void RpcShieldDie(){
		shieldHand.sDie(); //run this Rpc after the shield takes damage
		weaponSelect.ResetBulletDev(); //reset everything thats attached n that
		if(isLocalPlayer){
			shieldText.text = 0.ToString();
			shieldSlider.value = 0;
		}
	}

	private bool testGround(Vector3 pos) { //test ground to see if player hits the ground (uses a down ray to check if under terrain).
		RaycastHit hit;
		// A layer mask of 256 is bit 8, so only layer 8 is hit; the first hit must also be named
		// "Ground", otherwise the death counts as below ground.
		if(Physics.Raycast(pos,Vector3.down, out hit, 10000f, 256)) {
			if(hit.collider.gameObject.name == "Ground") {
				return true;
			} else {
				return false;
			}
		}
		return false;
	}

	public void SendDamage(int dmg) { //non server version to send damage
		CmdSendDamage(dmg);
	}
	[Command]
	private void CmdSendDamage(int dmg) { //server verison to send damage!
		TakeDamage(dmg, "");
	}
		

	[ClientRpc]
	void RpcDie(Vector3 playerPos, bool needsPos) { //Rpc to kill the Client
		// notRespawning stays false while the local reset and sDie run, and is set back to true at
		// the end.
		shieldHand.notRespawning = false;
			if(isLocalPlayer){
				// Death always returns the local player to the first spawn point, not to spawnPos.
				gameObject.transform.position = fspawnPos; //back to the first spawn
				gameObject.transform.rotation = fspawnRot;

				weaponSelect.EnableWS(); //equip the pistol

				Pistol_Shoot pistol = GetComponent<Pistol_Shoot>(); //stop shooting
				pistol.shootRay = false;
				pistol.shootRay2 = false;
				pistol.waitToShootB = false;
				pistol.waitToShootB2 = false;
				weaponSelect.ResetBulletDev(); //reset bullet trail of gun

				if(needsPos){
					GetComponent<PlayerFlag>().CmdCallDieAbove(playerPos); //spawn the circle flags
				} else {
					GetComponent<PlayerFlag>().CmdCallDieBelow(); //spawn the circle flags
				}
				nickController.speedCharges = 0; //reset the nick charges to 0
				PlayerHud.alpha = 0; //hide hud till respawn
			}
		shieldHand.sDie(); //shield die if u died
		shieldHand.notRespawning = true;
	}
	[Command]
	private void CmdCanDie(){ //allow the player to die again
		canDie = true;
	}

	private void FirstSpawn(){ //what happens on first spawn (3d sensed)
		gameObject.transform.position = fspawnPos;
		gameObject.transform.rotation = fspawnRot;
	}

	public void Spawn(){ //non first spawn of a player
		gameObject.transform.position = spawnPos;
		gameObject.transform.rotation = spawnRot;
	}

	private IEnumerator DamagedIndi(float s){ // hides the damage indicator again after s seconds
		yield return new WaitForSeconds(s);
		DamagedInd.SetActive(false);
	}

	[ServerCallback]
	public void callSetSpawn(Transform spawn, string team){ //server call for front line cap points
		if(!NetworkServer.active){
			return;
		}
		// Team and spawn are set only once, until hasPickedTeam is cleared. Only "purple" and
		// "green" change the counts and flags.
		if(!hasPickedTeam){
			hasPickedTeam = true;
			spawnPos = spawn.position;
			spawnRot = spawn.rotation;
			weaponSelect.TeamSelectedCanDeploy();
			RpcTeamSelected(team);
			if(team == "purple"){
				GameManager gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
				gameManager.purplePlayers = gameManager.purplePlayers+1;
				PlayerFlag playerFlag = GetComponent<PlayerFlag>();
				playerFlag.isBlue = false;
				playerFlag.isRed = true;
			}
			if(team == "green"){
				GameManager gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
				gameManager.greenPlayers = gameManager.greenPlayers + 1;
				PlayerFlag playerFlag = GetComponent<PlayerFlag>();
				playerFlag.isRed = false;
				playerFlag.isBlue = true;
			}
		}
	}
	[ClientRpc]
	private void RpcTeamSelected(string team){
		if(isLocalPlayer){
			teamSelectCanvas.SetActive(false);
		}
	}

	public void recallSetSpawn(Transform spawn){ //recall sheild call
		spawnPos = spawn.position;
		spawnRot = spawn.rotation;
		StartCoroutine("recall");
	}

	/// <summary>
	/// spawnPos is already moved by recallSetSpawn. The 1000 damage exceeds max health, so it kills
	/// whenever canDie is true and goes through the normal death path with no attacker ID.
	/// </summary>
	IEnumerator recall(){
		yield return new WaitForSeconds(.2f);
		TakeDamage(1000,"");
	}



	public void SpawnImmune(){ //daft spawn immunity coroutine
		StartCoroutine("spawnI");
	}

	/// <summary>
	/// Damage is ignored until this 2 second delay ends.
	/// </summary>
	IEnumerator spawnI(){
		yield return new WaitForSeconds(2);
			canDie = true;
	}

	public void changeHealth(int health){ //for when an upgraded shield is equipped, pretty self explan
		maxShieldHealth = health;
		currentShieldHealth = maxShieldHealth;
	}

	public void CallMoveBridge(bool isPurple, bool goOut){
		RpcMoveBridge(isPurple, goOut);
	}

	[ClientRpc]
	public void RpcMoveBridge(bool isPurple, bool goOut){ //dafty instructions to move a bridge when a front liner cap is contested.
		if(isPurple){
			if(goOut){
				GameObject.Find("PurpleBridge").GetComponent<BridgeMover>().MoveBridge(true);
			} else {
				GameObject.Find("PurpleBridge").GetComponent<BridgeMover>().MoveBridge(false);
			}
		} else {
			if(goOut){
				GameObject.Find("GreenBridge").GetComponent<BridgeMover>().MoveBridge(true);
			} else {
				GameObject.Find("GreenBridge").GetComponent<BridgeMover>().MoveBridge(false);
			}
		}
	}

	[Command]
	public void CmdSendKnockBack(string pName, Vector3 shieldRot){ //pName is the player the  thing is attached too, send a shield rot for direction of knockback
		Debug.Log("Knock Back Received!");
		// Runs on the server and looks up the target by name; the Rpc then runs on that target's
		// object, and only its owning client applies the knockback.
		GameObject player = GameObject.Find(pName);
		player.GetComponent<PlayerStats>().RpcKnockBack(shieldRot);


	}
	[ClientRpc]
	void RpcKnockBack(Vector3 shieldRot){ //not command because whilst the shield is local this all needs to happen serversided i think...
		if(isLocalPlayer){
			Debug.Log("Should Knock You Back BOI!");
			GetComponent<NickController>().KnockBack(shieldRot);
		}
	}

	[ServerCallback]
	public void placeAbleTakeDmg(int damage){ //take damage for the placeAble thing etc (kills all stuff attached)
		if(!NetworkServer.active){
			return;
		}
		placeAbleHealth = placeAbleHealth - damage;
		// Reaching 0 or below destroys the placed object on the server and the placeable on every
		// client.
		if(placeAbleHealth<= 0) {
			Destroy(shieldHand.placedGO);
			RpcKillPlaceAble();
		}
	}
	[ClientRpc]
	public void RpcKillPlaceAble(){
		// Runs on every client, so each copy of this player drops its placeable and hides its
		// flags.
		Destroy(placeAble);
		GetComponent<PlayerFlag>().HideAllFlags();
	}

	[ServerCallback]
	public void ChargeUse(){ //use your charges
	
		if(!NetworkServer.active) {
			return;
		}
		if(charges>0) {
			charges = charges-1;

			// The charge can push the shield above maxShieldHealth. It then drains 1 every 0.25 s
			// back to the saved value: 120 -> 220 takes 100 ticks, or 25 s.
			shieldHealthSave = currentShieldHealth; //add 100 shield, then let it decay slowly back to the saved value
			currentShieldHealth = currentShieldHealth + 100;

			decayOn = true;
			StartCoroutine(shieldHealthDecay(shieldHealthSave));
		}
	}

	[ServerCallback]
	public void ClonerChargeUse() { //use a cloner charge
		if(!NetworkServer.active) {
			return;
		}
		if(clonerCharges > 0) { // spawn a diff clone obj if your team is diff ansd follow the spawned one
			clonerCharges = clonerCharges - 1;
			// Only one clone exists per player; a new one replaces the old.
			if(SpawnedClone != null) {
				NetworkServer.Destroy(SpawnedClone);
			}
			// The flag colour picks the clone prefab: isRed spawns the purple one and isBlue the
			// green one.
			if(GetComponent<PlayerFlag>().isRed) {
				SpawnedClone = Instantiate(clonePSpawnObj, gameObject.transform.position, gameObject.transform.rotation);
				// Trim strips '@' only at the ends, so "@Player" becomes "/Player".
				string playerName = gameObject.name.Trim(new char[] { '@' });
				playerName = "/" + playerName;
				SpawnedClone.name = playerName;
				NetworkServer.Spawn(SpawnedClone);
			}
			if(GetComponent<PlayerFlag>().isBlue) {
				SpawnedClone = Instantiate(cloneGSpawnObj, gameObject.transform.position, gameObject.transform.rotation);
				string playerName = gameObject.name.Trim(new char[] { '@' });
				playerName = "/" + playerName;
				SpawnedClone.name = playerName;
				NetworkServer.Spawn(SpawnedClone);
			}

		}
	}
	public void DestroyClone(){
		if(SpawnedClone != null){
			NetworkServer.Destroy(SpawnedClone);
		}
	}

	IEnumerator shieldHealthDecay(int savedShieldHealth){ // this is what drains your sheild gradually back to the saved value after a charge is used
		yield return new WaitForSeconds(.25f);
		// Clearing decayOn, as on death, stops the drain at its next tick and leaves the shield
		// where it is.
		if(currentShieldHealth > savedShieldHealth && decayOn == true){
			currentShieldHealth = currentShieldHealth -1;
			StartCoroutine(shieldHealthDecay(savedShieldHealth));
		} else {
			decayOn = false;
		}
	}

	public void ResetStats() { // :)
		kills = 0;
		deaths = 0;
	}

	/// <summary>
	/// Wraps the synced field so the health can be read and set through a property.
	/// </summary>
	public int NetworkcurrentHealth {
		get { return currentHealth; }
		set { currentHealth = value; }
	}

	public int NetworkcurrentShieldHealth {
		get { return currentShieldHealth; }
		set { currentShieldHealth = value; }
	}

	public void CallRpcKillPlaceAble(){
		RpcKillPlaceAble();
	}

	public void CallCmdSendKnockBack(string pName, Vector3 shieldRot){
		CmdSendKnockBack(pName, shieldRot);
	}
}
