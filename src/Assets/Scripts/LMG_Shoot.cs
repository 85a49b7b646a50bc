/*
 * Runs an automatic hitscan gun for the local player and sends what it hits to the server. Each
 * frame, Update reads the mouse and the R key and gates firing with canShoot and a countdown. It
 * fires a randomly spread raycast from the main camera, plays sound and animation, and hands
 * recoil to nickController. Hit sorts colliders by name or tag and calls the CallCmd wrappers.
 * Each wrapper runs its command directly when this instance is also the server, or writes the
 * arguments and sends them. The static constructor registers Invoke handlers that read those
 * arguments back in the same order on the server.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Channel 4 and the 0.02 interval are also returned by GetNetworkChannel and
/// GetNetworkSendInterval, so a change here must be made there too.
/// </summary>
[NetworkSettings(channel = 4, sendInterval = 0.02f)]
public class LMG_Shoot : NetworkBehaviour {

	/// <summary>
	/// Cleared by every shot and set again by the fire-rate countdown at the end of Update; noGun
	/// and Gun also switch it.
	/// </summary>
	public bool canShoot = true;
	public bool canReload = true;
	
	/// <summary>
	/// Firing needs this to be true; noGun clears it and Gun sets it.
	/// </summary>
	public bool noShoot = true; 


	/// <summary>
	/// Base damage per hit; the hit commands add bonusDamage to it on the server.
	/// </summary>
	public int damage = 10;

	public GameObject gunModel;	
	public GameObject thirdGunModel;

	//rate of fire for gun
	public float fireRate;
	public float burstFireRate;

	//reload time for gun
	public float reloadTime;

	//bullets allowed
	public int maxAmmo;
	/// <summary>
	/// Filled to maxAmmo in Start, OnEnable and Reload, and lowered by one per shot.
	/// </summary>
	int currentAmmo;

	//Recoil
	public float recoilTime;
	/// <summary>
	/// Indexed by the number of rounds already fired from the current magazine, so each array needs
	/// at least maxAmmo entries.
	/// </summary>
	public float[] vertRecoilEachShot;
	public float[] horizRecoilEachShot;	

	//Crosshair + HitMarker.
	public GameObject crosshair;
	public GameObject hitInd;
	public Transform playerCam;

	/// <summary>
	/// One-frame flag: set by the fire input and consumed later in the same Update.
	/// </summary>
	private bool shootRay = false;

	//Recoil
	public NickController nickController; 

	/// <summary>
	/// Set when a reload starts and cleared only by Reload, so firing stays blocked for the whole
	/// reloadTime.
	/// </summary>
	private bool isReloading;

	public Animator shootAnim;

	//Can only shoot these layers
	public LayerMask mask;

	/// <summary>
	/// Shield-hit marker, shown for 0.15 s by sHitIndi.
	/// </summary>
	public GameObject ShieldHit;

 
	void Start () {
		// The crosshair is switched on even on remote copies, because Start does not check
		// isLocalPlayer.
		crosshair.SetActive(true);	
		currentAmmo = maxAmmo;
	}


	//Speical Rounds
	public float bulletDev;
	/// <summary>
	/// Last shot ray, drawn in the scene view every frame by Debug.DrawRay.
	/// </summary>
	Ray debugRay;
	public LineRenderer laser;
	public Transform laserOrigin;
	/// <summary>
	/// While true, Update pins every laser point except point 1 to laserOrigin, so the beam follows
	/// the muzzle while its far end stays on the hit point.
	/// </summary>
	bool updateLaserOrigin = false;

	public LaserMan laserMan; 
	public SheildHandaler ShieldHand; 

	/// <summary>
	/// Random offsets added to the camera forward vector for the current shot.
	/// </summary>
	float xDev;
	float yDev;
	float zDev;

	/// <summary>
	/// Set true at the start of each shot and cleared when a per-shot bonus is granted, so one shot
	/// grants at most one speed charge or one absorb charge.
	/// </summary>
	bool sameShot = false;

	/// <summary>
	/// Fire-rate countdown: while waitToShootB is true, timeTillShoot drains by frame time until
	/// canShoot is restored.
	/// </summary>
	bool waitToShootB;
	float timeTillShoot;

	/// <summary>
	/// Added to damage by each hit command, and then set to zero on the instance that runs that
	/// command.
	/// </summary>
	public int bonusDamage;

	void OnEnable(){
		// A disabled and re-enabled gun comes back with a full magazine.
		currentAmmo = maxAmmo;
	}

	void Update(){
		
		//Reload the gun if out of ammo
		if (isLocalPlayer && currentAmmo <= 0 && canReload && !isReloading){
			isReloading = true;
			
			// Clears any pending fire trigger so the animator does not play a shot after the
			// reload.
			shootAnim.ResetTrigger("lmgShoot"); 
			
			shootAnim.SetTrigger("lmgReload"); 
			
			// Asks the server to play the reload sound on every client.
			CallCmdReloaded(); 

			// Started by name, so it is looked up as the waitToReload coroutine with reloadTime as
			// its argument.
			StartCoroutine("waitToReload", reloadTime);
		}

		// GetMouseButton is true every frame the button is held, so holding it fires again as soon
		// as canShoot comes back.
		if (Input.GetMouseButton(0) && canShoot && isLocalPlayer && noShoot){
			if (currentAmmo > 0 && !isReloading){

				// Blocks further shots until the countdown below runs out.
				canShoot = false;

				shootRay = true; 
				shootAnim.SetTrigger("lmgShoot"); 

				// Random.Range with int bounds excludes the upper bound, so this picks index 0 to
				// 3 and shots needs at least four clips.
				aS.clip = shots[Random.Range(0, 4)];

				aS.Play();

				// For example, with fireRate 0.1 at 60 frames per second, canShoot returns after
				// about six frames.
				timeTillShoot = fireRate;

				waitToShootB = true;
			}
			else if (currentAmmo == 0 && !isReloading){
				shootAnim.Play("Default"); 
			}
		}

		// Releasing the button cuts the fire animation short by forcing the Default state.
		if (Input.GetMouseButtonUp(0)){
			if (shootAnim.GetCurrentAnimatorStateInfo(0).IsName("LMG_Fire")){
				shootAnim.Play("Default");
			}
		}

		//Press R to Reload
		if (Input.GetKeyDown(KeyCode.R) && currentAmmo < maxAmmo && isLocalPlayer && !isReloading && canReload){
			isReloading = true;
			
			shootAnim.ResetTrigger("lmgShoot"); 
			
			shootAnim.SetTrigger("lmgReload");
			
			CallCmdReloaded(); 

			StartCoroutine("waitToReload", reloadTime);
		}

		// Resolves the shot in the same frame the input set shootRay.
		if (shootRay){
			sameShot = true;
			// Taken before the decrement: the first shot from a full magazine gives n = 0, and
			// with maxAmmo 30 the last shot gives n = 29.
			int n = maxAmmo - currentAmmo; 

			currentAmmo -= 1;
			RaycastHit hit;

			// Each offset is uniform in ±(0.03 + bulletDev); bulletDev 0.02 gives ±0.05 on each
			// axis.
			xDev = Random.Range((-0.03f - bulletDev), (0.03f + bulletDev)); 
			zDev = Random.Range((-0.03f - bulletDev), (0.03f + bulletDev));
			yDev = Random.Range((-0.03f - bulletDev), (0.03f + bulletDev));

			// The offsets go in as (xDev, zDev, yDev); all three share one range, so the order
			// does not change the spread.
			Vector3 shotDir = Camera.main.transform.forward + new Vector3(xDev, zDev, yDev);

			Ray ray = new Ray(Camera.main.transform.position, shotDir);

			debugRay = ray;
			 
			//If the racast hits something
			if (Physics.Raycast(ray, out hit, 1000f, mask)){
				Hit(hit);
				LaserBeam(hit);


				// Sends the hit point to the server for laserMan; shots that miss send nothing.
				CallCmdGunShot(hit.point);

			}

			//Recoil 
			nickController.recoilTime = recoilTime;
			nickController.verticalRecoilAmount = vertRecoilEachShot[n];
			nickController.horizontalRecoilAmount = horizRecoilEachShot[n];
			nickController.applyRecoil = 2;			//Set apply recoil to true for Vertical and Horizontal recoil.

			shootRay = false; 
		}

		// Draws the last shot ray for 1000 s in the scene view only.
		Debug.DrawRay(debugRay.origin, debugRay.direction, Color.red, 1000);

		// Points 0 and 2 to 11 follow the origin, so laser needs at least 12 positions; point 1 is
		// set by LaserBeam.
		if (updateLaserOrigin){
			laser.SetPosition(0, laserOrigin.position); 
			laser.SetPosition(2, laserOrigin.position); 
			laser.SetPosition(3, laserOrigin.position); 
			laser.SetPosition(4, laserOrigin.position); 
			laser.SetPosition(5, laserOrigin.position); 
			laser.SetPosition(6, laserOrigin.position); 
			laser.SetPosition(7, laserOrigin.position); 
			laser.SetPosition(8, laserOrigin.position); 
			laser.SetPosition(9, laserOrigin.position); 
			laser.SetPosition(10, laserOrigin.position); 
			laser.SetPosition(11, laserOrigin.position); 
		}

		// Counts down the delay set at the last shot; canShoot comes back on the first frame that
		// timeTillShoot is no longer positive.
		if (waitToShootB){ 
			if (timeTillShoot > 0){ 
				timeTillShoot -= Time.deltaTime; 
			}
			else {
				waitToShootB = false; 
				canShoot = true;
			}
		}


		// Only the local player's UI is updated; the slider shows the fraction left, for example
		// 15 of 30 gives 0.5.
		if (isLocalPlayer){ 
			ammoSlider.value = (float)currentAmmo / maxAmmo; 
			ammoText.text = currentAmmo.ToString();  
		}

	}

	/// <summary>
	/// Runs on the server and relays the reload to all clients.
	/// </summary>
	[Command]
	void CmdReloaded(){
		CallRpcReloaded(); 
	}

	/// <summary>
	/// Runs on every client's copy of this gun, so everyone hears the reload.
	/// </summary>
	[ClientRpc]
	void RpcReloaded(){
		aSReload.clip = reload;
		aSReload.Play();
	}

	/// <summary>
	/// Hands the hit point to laserMan on the server, tagged with this weapon's name "lmg".
	/// </summary>
	[Command]
	void CmdGunShot(Vector3 hitPoint){
		laserMan.CallReceiveShot(hitPoint, "lmg");
	}

	//If it hits something
	void Hit(RaycastHit hit)
	{

		//If shot PLayer
		if (hit.collider.name == "BlueCarl") {

			// The target is passed by the name of the object that carries SyncRot; the server
			// finds it again with GameObject.Find, so player object names must be unique.
			string player = hit.collider.GetComponentInParent<SyncRot> ().gameObject.name;

			CallCmdHitPlayer(player);

			hitInd.SetActive (true);
				// Grants the shooter a speed charge, up to 2, only while the shooter holds a speed
				// shield, and at most once per shot.
				if (ShieldHand.shieldName == "speed" && nickController.speedCharges < 2 && sameShot == true && ShieldHand.hasShield){ 
				sameShot = false;
				nickController.speedCharges += 1;
			}
				// When the hit player's shield is "life", the server adds damage / 3 to that
				// player's shield health using its own damage field: damage 10 gives 3.
				if (hit.collider.GetComponentInParent<SheildHandaler>().shieldName == "life"){
					int dmg = damage + bonusDamage;
					
					CallCmdLifePlayerHit(dmg, player); 
				}
			StartCoroutine ("hitIndi", 0.15f);
				
		}

		// The "clone" tag and the collider-name checks are not exclusive, so one collider can
		// trigger more than one block.
		if (hit.collider.tag == "clone"){
			CallCmdHitClone(hit.collider.gameObject.GetComponentInParent<CloneMovement>().owner); 
			hitInd.SetActive (true);
			StartCoroutine ("hitIndi", 0.15f);
		}

		// Shows the shield marker only; no server command is sent.
		if (hit.collider.tag == "cloneS") {
			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);
		}



		//If shot shield
		if (hit.collider.tag == "shield") {

			// Owner of the hit shield, found through the SyncRot parent as for player hits.
			string player = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;

			CallCmdHitShield(player);

			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);

			// When the shooter carries a slower shield, hitting any shield calls Speed on the
			// shooter's controller.
			if (ShieldHand.shieldName == "slower" && ShieldHand.hasShield) {
				nickController.Speed ();
			}

			// Hitting a raised slower shield, one not on the owner's back, slows the shooter.
			if (hit.collider.gameObject.name == "slower" && hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack() == false) {
				nickController.slower ();
			}
			// The cap of 6 and the on-back state are read from this client's copy of the target
			// before anything is sent.
			if (hit.collider.gameObject.name == "absorb" && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6 && sameShot == true) {
				sameShot = false; 
				if (hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack() == false && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6){
					CallCmdAddAbsorbCharge(player);
				}
			}
			// Hitting a life shield makes the server add damage / 3 to the owner's currentHealth.
			if (hit.collider.gameObject.name == "life"){
				int dmg = damage + bonusDamage;


				CallCmdLifeShieldHit(dmg, player); 
			}

			// Reflect fires only while the target's shieldoutf flag is true.
			if (hit.collider.gameObject.name == "reflect" && hit.collider.GetComponentInParent<SheildHandaler>().shieldoutf){
				CallCmdReflectHit(player, hit.point); 
			}
		}

		// Bridge buttons are matched by exact collider name and toggled through the scene's
		// _GameManager on the server.
		if (hit.collider.name == "PurpleBridgeButton") {

			CallCmdPurpleBridgeButton(); 

		}

		// Sends the placed shield's object name; the server resolves its placer and damages that
		// player.
		if (hit.collider.tag == "placedShield"){

			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);
			
			CallCmdHitPlaceAble(hit.collider.gameObject.name); 
		}

		if (hit.collider.name == "GreenBridgeButton") {

			CallCmdGreenBridgeButton(); 

		}
	}

	[Command]
	void CmdHitClone(string owner){
		// The clone is removed through its owner's PlayerStats, found by name.
		GameObject.Find(owner).GetComponent<PlayerStats>().DestroyClone(); 
	}

	[Command]
	void CmdLifeShieldHit(int dmg, string playerNme){
		GameObject player = GameObject.Find(playerNme);
		PlayerStats ps = player.GetComponent<PlayerStats>(); 

		// Assigns through the Network-prefixed setter on PlayerStats rather than the field
		// directly.
		ps.NetworkcurrentHealth = ps.currentHealth + damage / 3;
	}

	[Command]
	void CmdLifePlayerHit(int dmg, string playerNme){
		GameObject player = GameObject.Find(playerNme);
		PlayerStats ps = player.GetComponent<PlayerStats>(); 

		ps.NetworkcurrentShieldHealth = ps.currentShieldHealth + damage / 3;
	}

	[Command]
	void CmdReflectHit(string name, Vector3 hitPoint){
		GameObject player = GameObject.Find(name);

		// Integer division halves the total damage: damage 10 and bonusDamage 5 give 7.
		int dmg = (damage + bonusDamage) / 2; 

		player.GetComponent<SheildHandaler> ().reflectDamage = dmg;
		player.GetComponent<SheildHandaler> ().CallRpcCreateReflect (hitPoint, dmg, "lmg");

	}

	[Command]
	void CmdAddAbsorbCharge(string name){
		GameObject player = GameObject.Find(name);
		SheildHandaler sh = player.GetComponent<SheildHandaler>(); 

		// Adds one charge through the setter on SheildHandaler.
		sh.NetworkabsorbCharge = sh.absorbCharge + 1; 
	}

	[Command]
	void CmdPurpleBridgeButton(){
		// Found by the exact object name _GameManager.
		GameObject.Find("_GameManager").GetComponent<GameManager>().PurpleBridge(); 
	}

	[Command]
	void CmdGreenBridgeButton(){
		GameObject.Find("_GameManager").GetComponent<GameManager>().GreenBridge(); 
	}

	/// <summary>
	/// Point 1 is the far end at the hit point; laserTime hides the beam after 0.2 s.
	/// </summary>
	void LaserBeam(RaycastHit hit){
		updateLaserOrigin = true; 
		laser.SetPosition(1, hit.point);
		laser.enabled = true; 

		StartCoroutine("laserTime");
	}

	[Command]
	public void CmdHitPlayer(string playerName){
		GameObject player = GameObject.Find(playerName);

		// Passes the shooter's object name along with the damage to TakeDamage.
		player.GetComponent<PlayerStats>().TakeDamage(damage + bonusDamage, gameObject.name); 

		bonusDamage = 0; 
	}

	[Command]
	public void CmdHitShield(string playerName){
		// Same lookup as CmdHitPlayer, but damage goes to the target's shield through
		// ShieldTakeDamage.
		GameObject player = GameObject.Find(playerName);
		
		player.GetComponent<PlayerStats>().ShieldTakeDamage(damage + bonusDamage);
		
		bonusDamage = 0; 
	}

	[Command]
	public void CmdHitPlaceAble(string playerName){
		// The argument is the placed shield's object name, not a player's.
		GameObject placedShield = GameObject.Find(playerName); 
		GameObject placer = placedShield.GetComponent<PlaceableShield>().placer;

		placer.GetComponent<PlayerStats>().placeAbleTakeDmg(damage + bonusDamage);

		bonusDamage = 0; 
	}

	/// <summary>
	/// Waits reloadTime and then refills through Reload.
	/// </summary>
	IEnumerator waitToReload(float s){
		yield return new WaitForSeconds(s);

		Reload();
	}

	/// <summary>
	/// Hides the hit marker again after the given delay.
	/// </summary>
	IEnumerator hitIndi(float s){
		yield return new WaitForSeconds(s); 

		hitInd.SetActive (false);
	}

	IEnumerator sHitIndi(float s){
		yield return new WaitForSeconds(s); 
		
		ShieldHit.SetActive (false);
	}

	/// <summary>
	/// Fixed 0.2 s beam; it also stops the origin updates in Update.
	/// </summary>
	IEnumerator laserTime(){
		yield return new WaitForSeconds(0.2f);

		laser.enabled = false;
		updateLaserOrigin = false; 
	}

	/// <summary>
	/// If canReload was cleared during the wait, for example by noGun, the magazine stays as it was
	/// but isReloading is still cleared.
	/// </summary>
	void Reload()
	{
		if (canReload)
		{
			currentAmmo = maxAmmo;
		}
		isReloading = false;
	}

	/// <summary>
	/// Disables firing, reloading and the first-person model.
	/// </summary>
	public void noGun(){
		canShoot = false;
		canReload = false;

		noShoot = false;

		gunModel.SetActive (false);  
	}
	
	/// <summary>
	/// Restores firing and reloading and shows the first-person model.
	/// </summary>
	public void Gun(){
		Debug.Log ("LMG Enabled!"); 

		canShoot = true;
		canReload = true;

		noShoot = true; 

		gunModel.SetActive (true);  
	}

	/// <summary>
	/// Only the third-person model is toggled here; firing state is untouched.
	/// </summary>
	public void noGunThird(){
		thirdGunModel.SetActive(false); 
	}
	public void GunThird(){
		thirdGunModel.SetActive(true);
	}

	//Audio
	public AudioSource aS;
	public AudioSource aSReload;
	public AudioClip[] shots;
	public AudioClip reload;

	//UI
	public Slider ammoSlider; 
	public Text ammoText; 

	void UNetVersion()
	{
	}

	/// <summary>
	/// Command id shared by CallCmdReloaded and the registration in the static constructor; sender
	/// and receiver must use the same value.
	/// </summary>
	static int kCmdCmdReloaded = 744323774;
	public void CallCmdReloaded()
	{
		// Commands can only be sent from an active client; otherwise an error is logged and
		// nothing runs.
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdReloaded called on server.");
			return;
		}
		// When this instance is also the server, the command runs directly with no message.
		if (base.isServer)
		{
			this.CmdReloaded();
			return;
		}
		// Message layout: two header shorts, the command id, this object's netId, then any
		// arguments, sent on channel 0.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdReloaded);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		base.SendCommandInternal(networkWriter, 0, "CmdReloaded");
	}
	
	static int kCmdCmdGunShot = 280322260;
	public void CallCmdGunShot(Vector3 hitPoint)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdGunShot called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdGunShot(hitPoint);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdGunShot);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		// The hit point comes after the netId, where InvokeCmdCmdGunShot reads it.
		networkWriter.Write(hitPoint);
		base.SendCommandInternal(networkWriter, 0, "CmdGunShot");
	}

	static int kCmdCmdHitClone = -60126128;
	public void CallCmdHitClone(string owner)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdHitClone called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdHitClone(owner);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdHitClone);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(owner);
		base.SendCommandInternal(networkWriter, 0, "CmdHitClone");
	}

	static int kCmdCmdLifeShieldHit = 1474707656;
	/// <summary>
	/// dmg is written as a packed unsigned value and cast back to int on read, so its bits survive
	/// the round trip.
	/// </summary>
	public void CallCmdLifeShieldHit(int dmg, string playerNme)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdLifeShieldHit called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdLifeShieldHit(dmg, playerNme);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdLifeShieldHit);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)dmg);
		networkWriter.Write(playerNme);
		base.SendCommandInternal(networkWriter, 0, "CmdLifeShieldHit");
	}

	static int kCmdCmdLifePlayerHit = -1255116208;
	public void CallCmdLifePlayerHit(int dmg, string playerNme)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdLifePlayerHit called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdLifePlayerHit(dmg, playerNme);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdLifePlayerHit);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)dmg);
		networkWriter.Write(playerNme);
		base.SendCommandInternal(networkWriter, 0, "CmdLifePlayerHit");
	}

	static int kCmdCmdReflectHit = -2084846372;
	/// <summary>
	/// name is written before hitPoint, the same order InvokeCmdCmdReflectHit reads them.
	/// </summary>
	public void CallCmdReflectHit(string name, Vector3 hitPoint)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdReflectHit called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdReflectHit(name, hitPoint);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdReflectHit);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(name);
		networkWriter.Write(hitPoint);
		base.SendCommandInternal(networkWriter, 0, "CmdReflectHit");
	}

	static int kCmdCmdAddAbsorbCharge = 1889446908;
	public void CallCmdAddAbsorbCharge(string name)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdAddAbsorbCharge called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdAddAbsorbCharge(name);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdAddAbsorbCharge);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(name);
		base.SendCommandInternal(networkWriter, 0, "CmdAddAbsorbCharge");
	}

	static int kCmdCmdPurpleBridgeButton = -1197638339;
	/// <summary>
	/// Takes no arguments, so the message ends after the netId.
	/// </summary>
	public void CallCmdPurpleBridgeButton()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdPurpleBridgeButton called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdPurpleBridgeButton();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdPurpleBridgeButton);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		base.SendCommandInternal(networkWriter, 0, "CmdPurpleBridgeButton");
	}
	
	static int kCmdCmdGreenBridgeButton = -391368008;
	public void CallCmdGreenBridgeButton()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdGreenBridgeButton called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdGreenBridgeButton();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdGreenBridgeButton);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		base.SendCommandInternal(networkWriter, 0, "CmdGreenBridgeButton");
	}

	static int kCmdCmdHitPlayer = -1492137394;
	/// <summary>
	/// Only the target name is sent; damage and bonusDamage come from the server's copy of this
	/// component.
	/// </summary>
	public void CallCmdHitPlayer(string playerName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdHitPlayer called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdHitPlayer(playerName);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdHitPlayer);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerName);
		base.SendCommandInternal(networkWriter, 0, "CmdHitPlayer");
	}
	
	static int kCmdCmdHitShield = -1409724714;
	public void CallCmdHitShield(string playerName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdHitShield called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdHitShield(playerName);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdHitShield);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerName);
		base.SendCommandInternal(networkWriter, 0, "CmdHitShield");
	}
	
	static int kCmdCmdHitPlaceAble = 15205492;
	/// <summary>
	/// The string sent is the placed shield's object name.
	/// </summary>
	public void CallCmdHitPlaceAble(string playerName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("Command function CmdHitPlaceAble called on server.");
			return;
		}
		if (base.isServer)
		{
			this.CmdHitPlaceAble(playerName);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kCmdCmdHitPlaceAble);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerName);
		base.SendCommandInternal(networkWriter, 0, "CmdHitPlaceAble");
	}
	
	/// <summary>
	/// Server-side entry for a received command; it refuses to run when the server is not active.
	/// </summary>
	protected static void InvokeCmdCmdReloaded(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdReloaded called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdReloaded();
	}
	
	/// <summary>
	/// Reads back the single Vector3 written by CallCmdGunShot.
	/// </summary>
	protected static void InvokeCmdCmdGunShot(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdGunShot called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdGunShot(reader.ReadVector3());
	}

	protected static void InvokeCmdCmdHitClone(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdHitClone called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdHitClone(reader.ReadString());
	}

	/// <summary>
	/// Reads dmg and then the name, in the order CallCmdLifeShieldHit wrote them.
	/// </summary>
	protected static void InvokeCmdCmdLifeShieldHit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdLifeShieldHit called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdLifeShieldHit((int)reader.ReadPackedUInt32(), reader.ReadString());
	}

	protected static void InvokeCmdCmdLifePlayerHit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdLifePlayerHit called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdLifePlayerHit((int)reader.ReadPackedUInt32(), reader.ReadString());
	}

	/// <summary>
	/// Reads the name and then the Vector3, matching CallCmdReflectHit.
	/// </summary>
	protected static void InvokeCmdCmdReflectHit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdReflectHit called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdReflectHit(reader.ReadString(), reader.ReadVector3());
	}

	protected static void InvokeCmdCmdAddAbsorbCharge(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdAddAbsorbCharge called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdAddAbsorbCharge(reader.ReadString());
	}

	protected static void InvokeCmdCmdPurpleBridgeButton(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdPurpleBridgeButton called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdPurpleBridgeButton();
	}
	
	protected static void InvokeCmdCmdGreenBridgeButton(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdGreenBridgeButton called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdGreenBridgeButton();
	}

	protected static void InvokeCmdCmdHitPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdHitPlayer called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdHitPlayer(reader.ReadString());
	}
	
	protected static void InvokeCmdCmdHitShield(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdHitShield called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdHitShield(reader.ReadString());
	}
	
	protected static void InvokeCmdCmdHitPlaceAble(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("Command CmdHitPlaceAble called on client.");
			return;
		}
		((LMG_Shoot)obj).CmdHitPlaceAble(reader.ReadString());
	}
	
	static int kRpcRpcReloaded = 692938900;
	/// <summary>
	/// Client-side entry for the reload RPC; it refuses to run when no client is active.
	/// </summary>
	protected static void InvokeRpcRpcReloaded(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("RPC RpcReloaded called on server.");
			return;
		}
		((LMG_Shoot)obj).RpcReloaded();
	}
	
	/// <summary>
	/// May only be called on the server; it sends to clients with a different second header value
	/// from the commands.
	/// </summary>
	public void CallRpcReloaded()
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("RPC Function RpcReloaded called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)LMG_Shoot.kRpcRpcReloaded);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		base.SendRPCInternal(networkWriter, 0, "RpcReloaded");
	}
	
	/// <summary>
	/// Must match the channel in the NetworkSettings attribute.
	/// </summary>
	public override int GetNetworkChannel()
	{
		return 4;
	}
	
	/// <summary>
	/// Must match the sendInterval in the NetworkSettings attribute.
	/// </summary>
	public override float GetNetworkSendInterval()
	{
		return 0.02f;
	}
	
	/// <summary>
	/// Pairs each id with its Invoke handler; a new command needs an id, a Call wrapper, an Invoke
	/// handler and a line here.
	/// </summary>
	static LMG_Shoot()
	{
		LMG_Shoot.kCmdCmdReloaded = 744323774;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdReloaded, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdReloaded));
		LMG_Shoot.kCmdCmdGunShot = 280322260;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdGunShot, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdGunShot));
		LMG_Shoot.kCmdCmdHitClone = -60126128;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdHitClone, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdHitClone));
		LMG_Shoot.kCmdCmdLifeShieldHit = 1474707656;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdLifeShieldHit, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdLifeShieldHit));
		LMG_Shoot.kCmdCmdLifePlayerHit = -1255116208;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdLifePlayerHit, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdLifePlayerHit));
		LMG_Shoot.kCmdCmdReflectHit = -2084846372;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdReflectHit, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdReflectHit));
		LMG_Shoot.kCmdCmdAddAbsorbCharge = 1889446908;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdAddAbsorbCharge, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdAddAbsorbCharge));
		LMG_Shoot.kCmdCmdPurpleBridgeButton = -1197638339;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdPurpleBridgeButton, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdPurpleBridgeButton));
		LMG_Shoot.kCmdCmdGreenBridgeButton = -391368008;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdGreenBridgeButton, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdGreenBridgeButton));
		LMG_Shoot.kCmdCmdHitPlayer = -1492137394;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdHitPlayer, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdHitPlayer));
		LMG_Shoot.kCmdCmdHitShield = -1409724714;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdHitShield, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdHitShield));
		LMG_Shoot.kCmdCmdHitPlaceAble = 15205492;
		NetworkBehaviour.RegisterCommandDelegate(typeof(LMG_Shoot), LMG_Shoot.kCmdCmdHitPlaceAble, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeCmdCmdHitPlaceAble));
		LMG_Shoot.kRpcRpcReloaded = 692938900;
		NetworkBehaviour.RegisterRpcDelegate(typeof(LMG_Shoot), LMG_Shoot.kRpcRpcReloaded, new NetworkBehaviour.CmdDelegate(LMG_Shoot.InvokeRpcRpcReloaded));
		// Registers this behaviour by name with the network CRC check.
		NetworkCRC.RegisterBehaviour("LMG_Shoot", 4);
	}

	/// <summary>
	/// Writes nothing and returns false, meaning no state has changed; this component keeps no
	/// synchronised fields of its own.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		return flag;
	}
	
	/// <summary>
	/// Reads nothing, which matches OnSerialize writing nothing.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
	}
}
