using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
[NetworkSettings(channel=4, sendInterval = 0.02f)]
public class Pistol_Shoot : NetworkBehaviour {
    public bool canShoot = true;
    public bool canReload = true;
    public bool noShoot = true;

    public GameObject gunModel; //the local model
    public GameObject thirdGunModel;

	public int damage = 25;
	public bool shootRay; //bool set when the player shoots
    public bool shootRay2; //second shot of the burst
    public float fireRate;
	public float burstFireRate;
	public float reloadTime;
    public int maxAmmo;
    private int currentAmmo;
    public float recoilTime;
    public float[] vertRecoilEachShot;
    public float[] horizRecoilEachShot;

	public GameObject crosshair;
	public GameObject hitInd;
	public Transform playerCam;
    public NickController nickController;

    private bool isReloading;
    public Animator shootAnim;
    public LayerMask mask; //the layer the ray collides with
    public GameObject ShieldHit; //this enables the crosshair colour change
    public float bulletDev; //bullet devation

    private Ray debugRay;
    public LineRenderer laser;
    public Transform laserOrigin;
    private bool updateLaserOrigin;
    public LaserMan laserMan;
    public SheildHandaler ShieldHand;

    private float xDev, yDev, zDev;
    private bool sameShot; //set on the first shot so charges are only applied once per burst

    public bool waitToShootB; //wait to shoot delay first shot
    private float timeTillShoot;
    public bool waitToShootB2; //wait to shoot delay second shot
    private float timeTillShoot2;
    public int bonusDamage;

    public Slider ammoSlider;
    public Text ammoText;
    public AudioSource aS;
    public AudioSource aSReload;
    public AudioClip shot;
    public AudioClip reload;

	// Use this for initialization
    void Start() {
        crosshair.SetActive(true);
        currentAmmo = maxAmmo;
    }
    void OnEnable() {
            shootRay = false;
            shootRay2 = false;
            currentAmmo = maxAmmo;
    }
	void Update () {
        if (isLocalPlayer && currentAmmo <= 0 && canReload && !isReloading) {
            isReloading = true;
            shootAnim.SetTrigger("reload");
            shootAnim.ResetTrigger("shoot");
            CmdReloaded();
            StartCoroutine(waitToReload(reloadTime));
        }
        if (Input.GetMouseButtonDown(0) && canShoot && isLocalPlayer && noShoot && currentAmmo > 0 && !isReloading) {
            canShoot = false; //this is so they cant spam
            shootRay = true;
            shootAnim.SetTrigger("shoot");
            timeTillShoot = fireRate;
            waitToShootB = true;
        }
        if (Input.GetKeyDown(KeyCode.R) && currentAmmo < maxAmmo && isLocalPlayer && !isReloading && canReload) {
            isReloading = true;
            shootAnim.SetTrigger("reload");
            shootAnim.ResetTrigger("shoot");
            CmdReloaded();
            StartCoroutine(waitToReload(reloadTime));
        }
        if(shootRay) {
            aS.clip = shot;
            aS.Play();
            sameShot = true;
            int i = maxAmmo - currentAmmo;
            currentAmmo--; //this is the first shot so it takes away 1 from the magazine
            RaycastHit hit;
            Transform origin = Camera.main.transform; //this is so the ray comes from the center of the screen. Physically accurate xD
            xDev = Random.Range(-bulletDev, bulletDev);
            zDev = Random.Range(-bulletDev, bulletDev);
            yDev = Random.Range(-bulletDev, bulletDev);
            Vector3 direction = origin.forward + new Vector3(xDev, zDev, yDev); //this is the direction that that ray will be sent out (with deviation)
            Ray ray = new Ray(origin.position, direction);
            debugRay = ray;
            if (Physics.Raycast(ray, out hit, 1000f, mask)) { //if it's hit anything within 1000 of distance
                Hit(hit);
                LaserBeam(hit);
                CmdGunShot(hit.point);
            }
            timeTillShoot2 = burstFireRate;
            waitToShootB2 = true;

            nickController.recoilTime = recoilTime;
            nickController.verticalRecoilAmount = vertRecoilEachShot[i];
            nickController.horizontalRecoilAmount = horizRecoilEachShot[i];
            nickController.applyRecoil = 2;
            shootRay = false;
        }
        Debug.DrawRay(debugRay.origin, debugRay.direction, Color.red, 1000f);
        if (updateLaserOrigin) { //sets the first position of the laser to the gun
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
        if (shootRay2) { //second shot
            aS.clip = shot;
            aS.Play();
            RaycastHit hit;
            Transform origin = Camera.main.transform; //this is so the ray comes from the center of the screen. Physically accurate xD
            Vector3 direction = origin.forward + new Vector3(xDev, zDev, yDev); //this is the direction that that ray will be sent out
            Ray ray = new Ray(origin.position, direction);
            debugRay = ray;
            if (Physics.Raycast(ray, out hit, 1000f, mask)) { //if it's hit anything within 1000 of distance
                Hit(hit);
                LaserBeam(hit);
                CmdGunShot(hit.point);
            }
            shootRay2 = false;
        }
        //wait to shoot
        if (waitToShootB) {
            if (timeTillShoot > 0) {
                timeTillShoot -= Time.deltaTime;
            } else {
                waitToShootB = false;
                canShoot = true;
            }
        }
        //burst timer
        if (waitToShootB2) {
            if(timeTillShoot2 > 0) {
                timeTillShoot2 -= Time.deltaTime;
            } else {
                waitToShootB2 = false;
                shootRay2 = true;
            }
        }
        if(isLocalPlayer) {
            ammoSlider.value = (float)currentAmmo / maxAmmo;
            ammoText.text = currentAmmo.ToString();
        }
    }
    [Command]
    void CmdReloaded() {
        RpcReloaded();
    }
    [ClientRpc]
    void RpcReloaded() {
        StartCoroutine(reloadSound());
    }
    IEnumerator reloadSound() {
        yield return new WaitForSeconds(0.15f);
        aSReload.clip = reload;
        aSReload.Play();
    }
    [Command]
    void CmdGunShot(Vector3 hitPoint) {
        laserMan.CallReceiveShot(hitPoint, "pistol");
    }
    void Hit(RaycastHit hit) {
        //hit the player
        if (hit.collider.name == "BlueCarl") { //because carl is always in the level we dont have to check if carl is still in the level
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name; //find who we shot
            CmdHitPlayer(playerName); //sync with server
            hitInd.SetActive(true);
            if (ShieldHand.shieldName == "speed" && nickController.speedCharges < 2 && sameShot && ShieldHand.hasShield) { //if the shot is the first shot, we are equiped with a speed shield and we have less then 2 speed charges
                sameShot = false;
                nickController.speedCharges++; //run the add charge function for speed
            }
            if (hit.collider.GetComponentInParent<SheildHandaler>().shieldName == "life") {
                int dmg = damage + bonusDamage;
                CmdLifePlayerHit(dmg, playerName);
            }
            StartCoroutine("hitIndi", 0.15f);
        }
        //hit the clone
        //this is done the same statement as player just with a diffrent find function
        if (hit.collider.tag == "clone") {
            string owner = hit.collider.gameObject.GetComponentInParent<CloneMovement>().owner;
            CmdHitClone(owner);
            hitInd.SetActive(true);
            StartCoroutine("hitIndi", 0.15f);
        }
        if (hit.collider.tag == "cloneS") {
            ShieldHit.SetActive(true);
            StartCoroutine("sHitIndi", 0.15f);
        }
        //shield
        if (hit.collider.tag == "shield") {
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;
            CmdHitShield(playerName);
            ShieldHit.SetActive(true); //UI set to red
            StartCoroutine("sHitIndi", 0.15f);
            if (ShieldHand.shieldName == "slower" && ShieldHand.hasShield) {
                nickController.Speed();//exit slower zone
            }
            if (hit.collider.gameObject.name == "slower" && !hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack()) {//and player has slower shield active
                nickController.slower(); //enters slower zone
            }
            if (hit.collider.gameObject.name == "absorb" && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6 && sameShot) {
                sameShot = false;
                if(!hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack() && hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6) {
                    CmdAddAbsorbCharge(playerName); //run rpc function to add charge
                }
            }
            if (hit.collider.gameObject.name == "life") {
                int dmg = damage + bonusDamage;
                CmdLifeShieldHit(dmg, playerName);////runs the command function to hit shield
            }
            if (hit.collider.gameObject.name == "reflect" && hit.collider.GetComponentInParent<SheildHandaler>().shieldoutf) {
                CmdReflectHit(playerName, hit.point);
            }
        }
        if (hit.collider.name == "PurpleBridgeButton") {
            CmdPurpleBridgeButton();
        }
        if (hit.collider.tag == "placedShield") {
            ShieldHit.SetActive(true);
            StartCoroutine("sHitIndi", 0.15f);
            CmdHitPlaceAble(hit.collider.gameObject.name);
        }
        if (hit.collider.name == "GreenBridgeButton") {
            CmdGreenBridgeButton();
        }
    }
    [Command]
    void CmdHitClone(string owner) {
        GameObject player = GameObject.Find(owner);
        player.GetComponent<PlayerStats>().DestroyClone();
    }
    [Command]
    void CmdLifeShieldHit(int dmg, string playerNme) {
        GameObject player = GameObject.Find(playerNme);
        PlayerStats stats = player.GetComponent<PlayerStats>();
        stats.NetworkcurrentHealth = stats.currentHealth + (damage / 3);
    }
    [Command]
    void CmdLifePlayerHit(int dmg, string playerNme) {
        GameObject player = GameObject.Find(playerNme);
        PlayerStats stats = player.GetComponent<PlayerStats>();
        stats.NetworkcurrentShieldHealth = stats.currentShieldHealth + (damage / 3);
    }
    [Command]
    void CmdReflectHit(string name, Vector3 hitPoint) {
        GameObject sheildPlayer = GameObject.Find(name);
        int dmg = (damage + bonusDamage) / 2; //this is reflect damage (if shot lands on shield)
        sheildPlayer.GetComponent<SheildHandaler>().reflectDamage = dmg;
        sheildPlayer.GetComponent<SheildHandaler>().CallRpcCreateReflect(hitPoint, dmg, "pistol");
    }
    [Command]
    void CmdAddAbsorbCharge(string name) {
        GameObject playerShield = GameObject.Find(name);
        SheildHandaler stat = playerShield.GetComponent<SheildHandaler>();
        stat.NetworkabsorbCharge = stat.absorbCharge + 1;
    }
    //map events
    [Command]
    void CmdPurpleBridgeButton() {
        GameObject.Find("_GameManager").GetComponent<GameManager>().PurpleBridge();
    }
    [Command]
    void CmdGreenBridgeButton() {
        GameObject.Find("_GameManager").GetComponent<GameManager>().GreenBridge();
    }

    void LaserBeam(RaycastHit hit) {
        updateLaserOrigin = true; //update first position to whereever the gun is
        laser.SetPosition(1, hit.point); //position 1 is to whereever the ray collided with
        laser.enabled = true;
        StartCoroutine("laserTime");
    }

    //network command functions

    [Command]
    public void CmdHitPlayer(string playerName) {
        GameObject go = GameObject.Find(playerName);
        go.GetComponent<PlayerStats>().TakeDamage(damage + bonusDamage, gameObject.name);
        bonusDamage = 0;
    }
    [Command]
    public void CmdHitShield(string playerName) {
        GameObject go = GameObject.Find(playerName);
        go.GetComponent<PlayerStats>().ShieldTakeDamage(damage + bonusDamage);
        bonusDamage = 0;
    }
    [Command]
    public void CmdHitPlaceAble(string playerName) {
        GameObject go = GameObject.Find(playerName);
        GameObject placer = go.GetComponent<PlaceableShield>().placer;
        placer.GetComponent<PlayerStats>().placeAbleTakeDmg(damage + bonusDamage);
        bonusDamage = 0;
    }

    IEnumerator waitToReload(float s) {
        yield return new WaitForSeconds(s);
        Reload();
    }
    IEnumerator hitIndi(float s) {
        yield return new WaitForSeconds(s);
        hitInd.SetActive(false);
    }
    IEnumerator sHitIndi(float s) {
        yield return new WaitForSeconds(s);
        ShieldHit.SetActive(false);
    }
    IEnumerator laserTime() {
        yield return new WaitForSeconds(0.2f);
        laser.enabled = false;
        updateLaserOrigin = false;
    }

    void Reload() {
        if (canReload) {
            currentAmmo = maxAmmo;
        }
        isReloading = false;
    }
    public void noGun() {
        shootRay2 = false;
        waitToShootB2 = false;
        canShoot = false;
        canReload = false;
        noShoot = false;
        gunModel.SetActive(false);
    }
    public void Gun() {
        Debug.Log("Pistol Enabled!");
        canShoot = true;
        canReload = true;
        noShoot = true;
        gunModel.SetActive(true);
    }
    public void noGunThird() {
        thirdGunModel.SetActive(false);
    }
    public void GunThird() {
        thirdGunModel.SetActive(true);
    }
}
