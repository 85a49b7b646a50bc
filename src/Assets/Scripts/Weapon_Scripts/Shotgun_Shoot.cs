/*
 * Runs a networked shotgun for the local player. A left click fires one shell of several raycast
 * pellets. R or an empty magazine starts a timed reload. Each pellet hit is sent to the server
 * through Command methods, which apply damage, shield effects or map actions after finding the
 * target objects by name. Update reads input only on the local player, casts the pellets, sets
 * recoil on the NickController, and runs the fire-rate countdown, laser trails and ammo UI. Hit
 * sorts each struck collider by name or tag into the matching Commands, and LaserBeam with
 * laserTime draws the pellet trails and later hides them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using UnityEngine.UI;

[NetworkSettings (channel = 4, sendInterval = 0.02f)]
public class Shotgun_Shoot : NetworkBehaviour {

public bool canShoot=true;
private bool shootRay;
public float fireRate;
public float reloadTime;
public bool canReload=true;
public int maxAmmo;
private int currentAmmo;
public float recoilTime;
public float[] vertRecoilEachShot;
public float[] horizRecoilEachShot;
/// <summary>
/// Must be true for a click to fire, together with canShoot. noGun clears it and Gun sets it.
/// </summary>
public bool noShoot =true;
public GameObject gunModel;
public GameObject thirdGunModel;
public GameObject crosshair;
public GameObject hitInd;
public Transform playerCam;
public NickController nickController;
public int damage=10;
public int damagef=5;
private bool isReloading = false;
public Animator shootAnim;
public LayerMask mask;
public GameObject ShieldHit;
public float bulletDev;
private Ray debugRay;
public LineRenderer laser;
public Transform laserOrigin;
private bool updateLaserOrigin;
public LaserMan laserMan;
/// <summary>
/// Number of pellets cast per shell. Each pellet that hits uses two LineRenderer positions, and
/// Update re-anchors six odd positions.
/// </summary>
public int shootTimes;
private int laserIndex;
public SheildHandaler ShieldHand;
/// <summary>
/// Set true once per shell. The first qualifying pellet clears it, so the speed-charge or
/// absorb-charge gain happens at most once per shell.
/// </summary>
private bool sameShot;
private bool waitToShootB;
/// <summary>
/// Seconds left before canShoot is restored. It counts down only while waitToShootB is true.
/// </summary>
private float timeTillShoot;
public int bonusDamage = 0;
public Slider ammoSlider;
public Text ammoText;
public AudioSource aS;
public AudioSource aSReload;
public AudioClip shot;
public AudioClip reload;

void Start()
{
  	crosshair.SetActive(true);
	// Start and OnEnable both refill the magazine, so a re-enabled weapon starts full.
	currentAmmo = maxAmmo;
}

void OnEnable()
{
     currentAmmo = maxAmmo;
}

    // Update is called once per frame
	void Update () {
        if (isLocalPlayer)
        { 
        // An empty magazine starts the same reload as the R key. The isReloading guard stops the
        // coroutine from starting again on every frame.
        if (currentAmmo <=0 && canReload && !isReloading)
	    {
            isReloading = true;
            shootAnim.SetTrigger("reload");
            shootAnim.ResetTrigger("shoot");
            CmdReloaded();
            StartCoroutine("waitToReload", reloadTime);
        }
        // Firing only raises shootRay. The pellets are cast later in this Update, so shootRay is
        // never set on a non-local instance.
        if (Input.GetMouseButtonDown(0) && canShoot && isLocalPlayer && noShoot && (currentAmmo > 0) && !isReloading)
        {
            canShoot=false;
            shootRay = true;
            shootAnim.SetTrigger("shoot");
            aS.clip = shot;
            aS.Play();
            // Starts the fire-rate lockout. The countdown below already subtracts this frame's
            // deltaTime.
            timeTillShoot = fireRate;
            waitToShootB = true;
        }
        if (Input.GetKeyDown(KeyCode.R) && currentAmmo < maxAmmo && isLocalPlayer && !isReloading && canReload)
	    {
            isReloading = true;
            shootAnim.SetTrigger("reload");
            shootAnim.ResetTrigger("shoot");
            CmdReloaded();
            StartCoroutine("waitToReload", reloadTime);
        }
        }
        if (shootRay)

        {
            
            // Shots already spent, taken before the decrement, index the recoil tables. With
            // maxAmmo 6 and 6 rounds loaded, x is 0. The last round gives x 5, so both recoil
            // arrays need at least maxAmmo entries.
            int x = maxAmmo - currentAmmo;
            currentAmmo = currentAmmo-1;
            sameShot=true;
             for (int s = shootTimes; s > 0 ; s--) { 
            RaycastHit hit;
            Transform cam = Camera.main.transform;
            // Each axis gets random noise in [-0.11-bulletDev, 0.11+bulletDev]. With bulletDev
            // 0.05 that is ±0.16 added to the camera forward vector.
            float bulletAccX = Random.Range(-0.11f-bulletDev, 0.11f+bulletDev);
            float bulletAccY = Random.Range(-0.11f-bulletDev, 0.11f+bulletDev);
            float bulletAccZ = Random.Range(-0.11f-bulletDev, 0.11f+bulletDev);
            Vector3 dir = cam.forward + new Vector3(bulletAccX,bulletAccY,bulletAccZ);
            Ray ray = new Ray(cam.position, dir);
            debugRay = ray;

            // Hits within 20 units count as close range (0, full damage). Otherwise a second cast
            // out to 1000 counts as far range (1, damagef). A pellet that hits nothing calls no
            // Hit, LaserBeam or Command.
            if (Physics.Raycast(ray, out hit,20, mask))
            {

                Hit(hit,0);
                LaserBeam(hit);
                CmdGunShot(hit.point);
            }
            else if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                Hit(hit,1);
                LaserBeam(hit);
                CmdGunShot(hit.point);
            }
        }
            nickController.recoilTime = recoilTime;
            nickController.verticalRecoilAmount = vertRecoilEachShot[x];
            nickController.horizontalRecoilAmount= horizRecoilEachShot[x];
            nickController.applyRecoil = 2;
            shootRay=false;
        }
        // Resets the trail slot after any shooting this frame, so the next shell writes its first
        // hit at position 0 again.
        laserIndex = 0;
        Debug.DrawRay(debugRay.origin,debugRay.direction, Color.red,1000);
        // While trails are shown, the odd positions follow the muzzle each frame. The LineRenderer
        // therefore alternates hit point and muzzle, and needs at least 12 positions.
        if(updateLaserOrigin)
        {
            laser.SetPosition(1, laserOrigin.position);
            laser.SetPosition(3, laserOrigin.position);
            laser.SetPosition(5, laserOrigin.position);
            laser.SetPosition(7, laserOrigin.position);
            laser.SetPosition(9, laserOrigin.position);
            laser.SetPosition(11, laserOrigin.position);

        }
        if(waitToShootB)
        {
            // Once the time runs out, the weapon can fire again.
            if(timeTillShoot > 0)
            {
                timeTillShoot -= Time.deltaTime;
            }
            else
            {
                waitToShootB =false;
                canShoot=true;
            }
        }

        if (isLocalPlayer)
        {
            // Fraction of the magazine left. For example, 3 of 6 rounds gives 0.5.
            ammoSlider.value = (float)currentAmmo / maxAmmo;
            ammoText.text = currentAmmo.ToString();
        }
    }

    /// <summary>
    /// Runs Reload after reloadTime seconds. It is started by name from both reload paths in
    /// Update.
    /// </summary>
    IEnumerator waitToReload(float waitTime)
    {
          yield return new WaitForSeconds(waitTime);
          Reload();
    }
     IEnumerator hitIndi(float waitTime)
    {
          yield return new WaitForSeconds(waitTime);
          hitInd.SetActive(false);
    }
     IEnumerator sHitIndi(float waitTime)
    {
          yield return new WaitForSeconds(waitTime);
          ShieldHit.SetActive(false);
    }
    /// <summary>
    /// Hides the line and stops the muzzle updates 0.2 s after a hit starts it.
    /// </summary>
    IEnumerator laserTime()
    {
          yield return new WaitForSeconds(0.2f);
          laser.enabled = false;
          updateLaserOrigin = false;
    }

    [Command]
    void CmdReloaded()
    {
        // The server relays to every client, so the reload sound plays on all copies of this
        // player.
        RpcReloaded();

    }
     [ClientRpc]
    void RpcReloaded()
    {

        aSReload.clip = reload;
        aSReload.Play();

    }

     [Command]
    void CmdGunShot(Vector3 hitPoint)
    {
        // The server forwards the hit point with the "shotgun" label to laserMan.
        laserMan.CallReceiveShot(hitPoint,"shotgun");
    }

    /// <summary>
    /// rayRange comes from Update: 0 for a close hit, 1 for a far hit. The checks are separate ifs,
    /// so a collider that matches several names or tags triggers each matching branch.
    /// </summary>
    void Hit(RaycastHit hit,int rayRange)
    {
        if (hit.collider.gameObject.name == "BlueCarl")
        {
            
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;
            CmdHitPlayer(playerName,rayRange);
            hitInd.SetActive(true);
            // The shooter gains a speed charge, capped at 2, only while holding a "speed" shield.
            if (ShieldHand.shieldName == "speed" && (nickController.speedCharges < 2) && sameShot && ShieldHand.hasShield)
            {
                sameShot = false;
                nickController.speedCharges ++;
            }
            // Separate from the hit above. When the target's shield is "life", an extra Command
            // also runs.
            if (hit.collider.GetComponentInParent<SheildHandaler>().shieldName == "life")
            {
                int dmg = damage + bonusDamage;
                CmdLifePlayerHit(dmg,playerName);
            }

                StartCoroutine("hitIndi",0.15f);
        }
        if (hit.collider.tag == "clone")
        {
            CmdHitClone(hit.collider.gameObject.GetComponentInParent<CloneMovement>().owner);
            hitInd.SetActive(true);
            StartCoroutine("hitIndi", 0.15f);
        }
        if (hit.collider.tag == "cloneS")
        {
                ShieldHit.SetActive(true);
                StartCoroutine("sHitIndi", 0.15f);
        }
        if (hit.collider.gameObject.tag == "shield")
        {
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;
            CmdHitShield(playerName);
                ShieldHit.SetActive(true);
                StartCoroutine("sHitIndi", 0.15f);
            if (ShieldHand.shieldName == "slower" && ShieldHand.hasShield)
            {
                nickController.Speed();
            }
            // Slows the shooter when the hit shield is "slower" and IsOnBack is false.
            if (hit.collider.name == "slower" && !hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack() )
            {
                nickController.slower();
            }
            // Raises the target's absorb charge below 6, at most once per shell because it clears
            // sameShot. It also requires IsOnBack to be false.
            if (hit.collider.gameObject.name == "absorb" && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6
            && sameShot)
            {
                sameShot=false;
                if (!hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack() && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6)
                {
                    CmdAddAbsorbCharge(playerName);
                }
            }
            if (hit.collider.gameObject.name == "life")
            {
                int dmg = damage + bonusDamage;
                CmdLifeShieldHit(dmg,playerName);
            }
            if (hit.collider.gameObject.name == "reflect" && hit.collider.GetComponentInParent<SheildHandaler>().shieldoutf)
            {
                CmdReflectHit(playerName, hit.point);
            }
        }
        if (hit.collider.tag == "placedShield")
        {

                ShieldHit.SetActive(true);
                StartCoroutine("sHitIndi", 0.15f);
                CmdHitPlaceAble(hit.collider.name);
        }
        if (hit.collider.name == "PurpleBridgeButton")
        {
            CmdPurpleBridgeButton();
        }
        if (hit.collider.name == "GreenBridgeButton")
        {
            CmdGreenBridgeButton();
        }

    }

     [Command]
    void CmdHitClone(string owner)
    {
        // Clone owners are found by GameObject name, so player names must be unique in the scene.
        GameObject player = GameObject.Find(owner);
        player.GetComponent<PlayerStats>().DestroyClone();
    }

    [Command]
    void CmdLifeShieldHit(int dmg,string playerNme)
    {
        GameObject player = GameObject.Find(playerNme);
        PlayerStats playerStats = player.GetComponent<PlayerStats>();
            // Adds damage/3 using integer division. For example, damage 10 adds 3.
            playerStats.currentHealth = playerStats.currentHealth + damage/3;
        
    }
     [Command]
    void CmdLifePlayerHit(int dmg,string playerNme)
    {
        GameObject player = GameObject.Find(playerNme);
        PlayerStats playerStats = player.GetComponent<PlayerStats>();

            playerStats.currentShieldHealth = playerStats.currentShieldHealth + damage/3;
        
    }
    [Command]
    void CmdReflectHit(string name, Vector3 hitPoint)
    {
        GameObject player = GameObject.Find(name);
        // Half of damage plus bonus, using integer division. For example, (10 + 4) / 2 = 7 is
        // stored and sent with the reflect.
        int dmg = (damage + bonusDamage)/2;
        player.GetComponent<SheildHandaler>().reflectDamage = dmg;
        player.GetComponent<SheildHandaler>().RpcCreateReflect(hitPoint, dmg,"pistol");

    }
    [Command]
    void CmdAddAbsorbCharge(string name)
    {
        GameObject player = GameObject.Find(name);
        SheildHandaler sheildHandaler = player.GetComponent<SheildHandaler>();
                sheildHandaler.absorbCharge = sheildHandaler.absorbCharge + 1;

    }
    [Command]
    void CmdPurpleBridgeButton()
    {
        GameObject.Find("_GameManager").GetComponent<GameManager>().PurpleBridge();
    }
    [Command]
    void CmdGreenBridgeButton()
    {
        GameObject.Find("_GameManager").GetComponent<GameManager>().GreenBridge();
    }

    [Command]
    public void CmdHitPlaceAble(string playerName)
    {
        GameObject player = GameObject.Find(playerName);
        // The damage goes to the PlayerStats of the player who placed the shield.
        GameObject placer = player.GetComponent<PlaceableShield>().placer;
        placer.GetComponent<PlayerStats>().placeAbleTakeDmg(damage + bonusDamage);
        // bonusDamage is cleared after its single use. This changes the server's copy of this
        // component.
        bonusDamage=0;
    }

	void LaserBeam(RaycastHit hit)
	{
        updateLaserOrigin = true;
		// Writes the hit at the current even slot (0, 2, 4 and so on). It then moves two slots on,
		// leaving the odd slots for the muzzle.
		laser.SetPosition(laserIndex, hit.point);
        laser.enabled=true;
        StartCoroutine("laserTime");
        laserIndex+=2;
	}
        [Command]
        public void CmdHitPlayer(string playerName,int rayRange)
        {
            GameObject player = GameObject.Find(playerName);
            // Close hits deal damage + bonusDamage and far hits deal damagef + bonusDamage. For
            // example, 10 + 0 versus 5 + 0. The attacker's object name is passed to TakeDamage.
            if(rayRange==0)
            {
                player.GetComponent<PlayerStats>().TakeDamage(damage + bonusDamage, gameObject.name);
                bonusDamage = 0;
            }
            if(rayRange==1)
            {
                player.GetComponent<PlayerStats>().TakeDamage(damagef + bonusDamage, gameObject.name);
                bonusDamage = 0;
            }

        }
        [Command]
        public void CmdHitShield(string playerName)
        {
            GameObject player = GameObject.Find(playerName);
            player.GetComponent<PlayerStats>().ShieldTakeDamage(damage + bonusDamage);
            bonusDamage = 0;
        }

	void Reload()
	{
        // The magazine refills only if the weapon was not disabled during the wait. isReloading is
        // cleared either way, so input works again.
        if (canReload)
        {
            currentAmmo = maxAmmo;
        }
        isReloading = false;
	}
    public void noGun()
    {
        // Turns off firing, reloading and the first-person model. Gun reverses all four.
        canShoot=false;
        canReload=false;
        noShoot=false;
        gunModel.SetActive(false);
    }
    public void Gun()
    {
        
        Debug.Log("Shotgun Enabled!");
        canShoot=true;
        canReload=true;
        noShoot=true;
        gunModel.SetActive(true);
    }

    public void noGunThird()
    {
       thirdGunModel.SetActive(false);
    }
    public void GunThird()
    {
        thirdGunModel.SetActive(true);
    }
}
