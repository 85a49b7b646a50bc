/*
 * Runs a networked player's hitscan automatic weapon. Each frame it reads the mouse and R key,
 * fires at most one raycast with random spread, and pushes per-shot recoil into the
 * NickController. It also drives the ammo UI and a short laser trace. Hit sorts each ray hit by
 * collider name or tag into [Command] calls, which run on the server and find their targets with
 * GameObject.Find. canShoot, waitToShootB and timeTillShoot pace the fire rate, and isReloading
 * with coroutines gates reloads. Gun and noGun switch shooting, reloading and the visible model on
 * or off together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

using UnityEngine.UI;
/// <summary>
/// Sends this behaviour's network traffic on channel 4 with a 0.02 second send interval.
/// </summary>
[NetworkSettings(channel = 4, sendInterval = 0.02f)]
public class SMG_Shoot : NetworkBehaviour {

	public GameObject gunModel;
	public GameObject thirdGunModel;

	/// <summary>
	/// Set by the input branch and used up later in the same Update, so one ray is cast per shot.
	/// </summary>
	bool shootRay;
	public bool canShoot = true;
	public bool canReload = true;
	/// <summary>
	/// Despite the name, this must be true before firing is allowed; noGun clears it and Gun sets
	/// it.
	/// </summary>
	public bool noShoot = true;
	public float fireRate;
	public float burstFireRate;
	public float reloadTime;
	public int maxAmmo;
	/// <summary>
	/// Refilled to maxAmmo in Start, OnEnable and Reload.
	/// </summary>
	int currentAmmo;
	public int damage = 6;

	public float recoilTime;
	/// <summary>
	/// Indexed by the shot's place in the magazine, from 0 for the first shot to maxAmmo - 1 for
	/// the last, so both arrays need at least maxAmmo entries.
	/// </summary>
	public float[] vertRecoilEachShot;
	public float[] horizRecoilEachShot;

	public GameObject crosshair;
	public GameObject hitInd;
	public Transform playerCam;
	public NickController nickController;
	bool isReloading;
	public Animator shootAnim;
	public LayerMask mask;

	public GameObject ShieldHit;
	public float bulletDev;

	Ray debugRay;
	public LineRenderer laser;
	public Transform laserOrigin;
	bool updateLaserOrigin;
	public LaserMan laserMan;
	public SheildHandaler ShieldHand;

	float xDev;
	float yDev;
	float zDev;
	/// <summary>
	/// Raised for each fired shot and cleared when a speed or absorb charge is granted, so one shot
	/// grants at most one charge.
	/// </summary>
	bool sameShot;
	bool waitToShootB;
	float timeTillShoot;

	public int bonusDamage;
	public Slider ammoSlider;
	public Text ammoText;
	public AudioSource aS;
	public AudioSource aSReload;
	public AudioClip[] shots;
	public AudioClip reload;

	void Start(){
		crosshair.SetActive (true);
		currentAmmo = maxAmmo;
	}
	void OnEnable () {
		currentAmmo = maxAmmo;
	}
	// Update is called once per frame
	void Update () {
		
		// Empty magazine triggers a reload with no key press; isReloading stops it from restarting
		// every frame until waitToReload ends.
		if (isLocalPlayer && currentAmmo <= 0 && canReload == true && isReloading == false) {
			isReloading = true;
			shootAnim.ResetTrigger ("lmgShoot");
			shootAnim.SetTrigger ("reload");
			CmdReloaded ();
			StartCoroutine ("waitToReload", reloadTime);
		}
		if (Input.GetMouseButton (0) && canShoot == true && isLocalPlayer == true && noShoot == true) {
			if (currentAmmo > 0 && isReloading == false) {
				canShoot = false;
				shootRay = true;
				shootAnim.SetTrigger ("lmgShoot");
				// The integer Random.Range excludes its upper bound and picks from 0 to 10, so
				// shots needs at least 11 clips.
				aS.clip = shots[Random.Range(0,11)];
				aS.Play ();
				// Locks firing for fireRate seconds; the countdown further down in Update reopens
				// canShoot.
				timeTillShoot = fireRate;
				waitToShootB = true;
			} else if (currentAmmo == 0 && isReloading == false) {
				shootAnim.Play ("Default");
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			if (shootAnim.GetCurrentAnimatorStateInfo (0).IsName ("LMG_Fire")) {
				shootAnim.Play ("Default");
			}
		}
		//RELOAD
		if (Input.GetKeyDown (KeyCode.R) && currentAmmo < maxAmmo && isLocalPlayer == true && isReloading == false && canReload == true) {
			isReloading = true;
			shootAnim.ResetTrigger ("lmgShoot");
			shootAnim.SetTrigger ("reload");
			CmdReloaded ();
			StartCoroutine ("waitToReload", reloadTime);
		}

		if (shootRay) {
			sameShot = true;
			// Taken before the decrement. With maxAmmo 30, the first shot gives i = 0 and the shot
			// fired at currentAmmo 1 gives i = 29.
			int i = maxAmmo - currentAmmo;
			currentAmmo--;
			RaycastHit hit;
			Transform camTransform = Camera.main.GetComponent<Transform> ();
			// Each axis gets a uniform offset in ±(0.08 + bulletDev). With bulletDev 0.02, that is
			// up to ±0.1 added to the unit forward vector.
			xDev = Random.Range (-0.08f - bulletDev, 0.08f + bulletDev);
			zDev = Random.Range (-0.08f - bulletDev, 0.08f + bulletDev);
			yDev = Random.Range (-0.08f - bulletDev, 0.08f + bulletDev);
			Vector3 dir = camTransform.forward + new Vector3 (xDev, zDev, yDev);
			// Ray normalizes the offset direction, so spread changes only the angle, not the
			// range.
			Ray r = new Ray (camTransform.position, dir);
			debugRay = r;
			// Casts up to 1000 units against mask only. On a miss, no hit or laser is produced,
			// but the ammo and recoil below still apply.
			if (Physics.Raycast (r, out hit, 1000, mask)) {
				Hit (hit);
				LaserBeam (hit);
				//LASER
				CmdGunShot (hit.point);
			}
			nickController.recoilTime = recoilTime;
			nickController.verticalRecoilAmount = vertRecoilEachShot [i];
			nickController.horizontalRecoilAmount = horizRecoilEachShot [i];
			nickController.applyRecoil = 2;
			shootRay = false;
		}
		Debug.DrawRay(debugRay.origin,debugRay.direction,Color.red, 1000);
		// Holds every point except index 1, the hit point, at the muzzle while the trace shows.
		// The LineRenderer needs at least 12 positions.
		if (updateLaserOrigin) {
			laser.SetPosition (0, laserOrigin.position);
			laser.SetPosition (2, laserOrigin.position);
			laser.SetPosition (3, laserOrigin.position);
			laser.SetPosition (4, laserOrigin.position);
			laser.SetPosition (5, laserOrigin.position);
			laser.SetPosition (6, laserOrigin.position);
			laser.SetPosition (7, laserOrigin.position);
			laser.SetPosition (8, laserOrigin.position);
			laser.SetPosition (9, laserOrigin.position);
			laser.SetPosition (10, laserOrigin.position);
			laser.SetPosition (11, laserOrigin.position);
		}
		if (waitToShootB) {
			// Counts down in real frame time. With fireRate 0.1 at 60 fps, firing reopens after
			// about 6 frames.
			if (timeTillShoot > 0) {
				timeTillShoot -= Time.deltaTime;
			} else {
				waitToShootB = false;
				canShoot = true;
			}
		}
		if (isLocalPlayer == true) {
			// Float division gives the fill fraction. For example, 15 of 30 rounds sets 0.5.
			ammoSlider.value = (float)currentAmmo / maxAmmo;
			ammoText.text = currentAmmo.ToString ();
		}
	}
	[Command]
	void CmdReloaded() {
		// The command runs on the server and relays to every client, so all players hear the
		// reload sound.
		RpcReloaded ();
	}
	[ClientRpc]
	void RpcReloaded() {
		aSReload.clip = reload;
		aSReload.Play ();
	}
	[Command]
	void CmdGunShot(Vector3 hitPoint) {
		laserMan.CallReceiveShot (hitPoint, "smg");
	}

	/// <summary>
	/// The checks are separate ifs, so a collider that matches several conditions triggers each of
	/// them. Local feedback is shown at once, while the damage and state changes go through
	/// commands.
	/// </summary>
	void Hit(RaycastHit hit) {
		if (hit.collider.name == "BlueCarl"){
			// The server later finds this player with GameObject.Find, so player object names have
			// to be unique.
			string pName = hit.collider.GetComponentInParent<SyncRot> ().gameObject.name;
			CmdHitPlayer (pName);
			hitInd.SetActive (true);
			// Hitting a player while holding a speed shield earns a speed charge, up to 2.
			if (ShieldHand.shieldName == "speed" && nickController.speedCharges < 2 && sameShot == true && ShieldHand.hasShield == true) {
				sameShot = false;
				nickController.speedCharges++;
			}
			if (hit.collider.GetComponentInParent<SheildHandaler> ().shieldName == "life") {
				int dmg = damage + bonusDamage;
				CmdLifePlayerHit(dmg, pName);
			}
			StartCoroutine ("hitIndi", 0.15f);
		}


		if (hit.collider.tag == "clone") {
			CmdHitClone (hit.collider.gameObject.GetComponentInParent<CloneMovement> ().owner);
			hitInd.SetActive (true);
			StartCoroutine ("hitIndi", 0.15f);
		}
		if (hit.collider.tag == "cloneS") {
			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);
		}
		if (hit.collider.tag == "shield") {
			string pName = hit.collider.GetComponentInParent<SyncRot> ().gameObject.name;
			CmdHitShield (pName);


			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);
			if (ShieldHand.shieldName == "slower" && ShieldHand.hasShield == true) {
				nickController.Speed ();
			}

			// Slows the shooter only when the struck slower shield is not carried on its owner's
			// back.
			if (hit.collider.gameObject.name == "slower" && hit.collider.GetComponentInParent<SheildHandaler> ().IsOnBack () == false) {
				
				nickController.slower ();
			}

			// Absorb charges stop at 6. The cap is checked here and again before the command is
			// sent.
			if (hit.collider.gameObject.name == "absorb" && hit.collider.GetComponentInParent<SheildHandaler> ().absorbCharge < 6 && sameShot == true) {
				sameShot = false;
				if (hit.collider.GetComponentInParent<SheildHandaler> ().IsOnBack () == false && hit.collider.GetComponentInParent<SheildHandaler> ().absorbCharge < 6) {
					CmdAddAbsorbCharge (pName);
				}
			}

			if (hit.collider.gameObject.name == "life") {
				int dmg = damage + bonusDamage;
				CmdLifeShieldHit (dmg, pName);
			}
			if (hit.collider.gameObject.name == "reflect" && hit.collider.GetComponentInParent<SheildHandaler> ().shieldoutf == true) {
				CmdReflectHit (pName, hit.point);
			}
		}


		if (hit.collider.name == "PurpleBridgeButton") {
			CmdPurpleBridgeButton ();
		}
		if (hit.collider.tag == "placedShield") {
			ShieldHit.SetActive (true);
			StartCoroutine ("sHitIndi", 0.15f);
			CmdHitPlaceAble (hit.collider.gameObject.name);
		}
		if (hit.collider.name == "GreenBridgeButton") {
			CmdGreenBridgeButton ();
		}
	}
	[Command]
	void CmdHitClone(string owner) {
		// Asks the clone owner's PlayerStats to destroy the clone.
		GameObject.Find (owner).GetComponent<PlayerStats>().DestroyClone();
	}
	[Command]
	void CmdLifeShieldHit(int dmg, string playerNme) {
		GameObject player = GameObject.Find (playerNme);
		PlayerStats pS = player.GetComponent<PlayerStats> ();
		// Adds damage/3 with integer division to the target's health; damage 6 gives +2.
		// bonusDamage is not included.
		pS.NetworkcurrentHealth = pS.currentHealth + (damage/3);
	}
	[Command]
	void CmdLifePlayerHit(int dmg, string playerNme) {
		GameObject player = GameObject.Find (playerNme);
		PlayerStats pS = player.GetComponent<PlayerStats> ();
		// Adds the same damage/3 to the target's shield health.
		pS.NetworkcurrentShieldHealth = pS.currentShieldHealth + (damage/3);
	}
	[Command]
	void CmdReflectHit(string name, Vector3 hitPoint) {
		GameObject player = GameObject.Find (name);
		// Integer halving: damage 6 plus bonusDamage 1 gives 3.
		int dmg = (damage + bonusDamage) / 2;
		player.GetComponent<SheildHandaler> ().reflectDamage = dmg;
		player.GetComponent<SheildHandaler> ().CallRpcCreateReflect(hitPoint,dmg, "smg");
	}
	[Command]
	void CmdAddAbsorbCharge(string name) {
		GameObject player = GameObject.Find (name);
		SheildHandaler shieldHand = player.GetComponent<SheildHandaler> ();
		shieldHand.NetworkabsorbCharge = shieldHand.absorbCharge + 1;
	}
	[Command]
	void CmdPurpleBridgeButton() {
		GameObject.Find ("_GameManager").GetComponent<GameManager> ().PurpleBridge ();
	}
	[Command]
	void CmdGreenBridgeButton() {
		GameObject.Find ("_GameManager").GetComponent<GameManager> ().GreenBridge ();
	}
	void LaserBeam(RaycastHit hit) {
		updateLaserOrigin = true;
		laser.SetPosition (1, hit.point);
		laser.enabled = true;
		// The coroutine hides the trace 0.2 seconds later.
		StartCoroutine ("laserTime");
	}

	[Command]
	public void CmdHitPlayer(string playerName) {
		GameObject player = GameObject.Find (playerName);
		player.GetComponent<PlayerStats> ().TakeDamage (damage + bonusDamage, this.gameObject.name);
		// A bonus is spent on the first successful player, shield or placed-shield hit. It is
		// cleared on the server's copy of this component.
		bonusDamage = 0;



	}
	[Command]
	public void CmdHitShield(string playerName) {
		GameObject player = GameObject.Find (playerName);
		player.GetComponent<PlayerStats> ().ShieldTakeDamage (damage + bonusDamage);
		bonusDamage = 0;
	}
	[Command]
	public void CmdHitPlaceAble(string playerName) {
		GameObject placedShield = GameObject.Find (playerName);
		// Damage to a placed shield is charged to the PlayerStats of the player who placed it.
		GameObject placer = placedShield.GetComponent<PlaceableShield> ().placer;
		placer.GetComponent<PlayerStats> ().placeAbleTakeDmg (damage + bonusDamage);
		bonusDamage = 0;
	}
	IEnumerator waitToReload(float s) {
		yield return new WaitForSeconds (s);
		Reload ();
	}
	IEnumerator hitIndi(float s) {
		yield return new WaitForSeconds (s);
		hitInd.SetActive (false);
	}
	IEnumerator sHitIndi(float s) {
		yield return new WaitForSeconds (s);
		ShieldHit.SetActive (false);
	}
	IEnumerator laserTime() {
		yield return new WaitForSeconds (0.2f);
		laser.enabled = false;
		updateLaserOrigin = false;
	}

	void Reload() {
		// If noGun ran during the reload, the magazine is not refilled. isReloading is still
		// cleared so a later reload can start.
		if (canReload == true) {
			currentAmmo = maxAmmo;
		}
		isReloading = false;
	}
	/// <summary>
	/// Disables firing and reloading together with the first-person model. Gun restores all four.
	/// </summary>
	public void noGun() {
		canShoot = false;
		canReload = false;
		noShoot = false;
		gunModel.SetActive (false);
	}

	public void Gun() {
		Debug.Log ("SMG Enabled!");
		canShoot = true;
		canReload = true;
		noShoot = true;
		gunModel.SetActive (true);

	}
	public void noGunThird() {
		thirdGunModel.SetActive (false);
	}

	public void GunThird() {
		thirdGunModel.SetActive (true);
	}
}
