/*
 * Runs a networked player's shield: where it sits (front, left, right or back), what each shield
 * type does on right click, and the reflected shots some shields make. Local input in Update sends
 * Commands. The server sets the three stance flags so that at most one is true, then sends a
 * ClientRpc. On the owning client that Rpc swaps the first-person gun and its spread; on other
 * clients it moves the third-person shield and gun. A reflected shot goes server to client and
 * back: the server halves reflectDamage and calls RpcCreateReflect on the shield's owner, whose
 * client raycasts, draws a laser and reports hits through Commands that apply reflectDamage on the
 * server.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class SheildHandaler : NetworkBehaviour
{
    /// <summary>
    /// Stance flags owned by the server and synced to clients. All three false means the shield is
    /// on the back, which is what IsOnBack reports.
    /// </summary>
    [SyncVar]
    public bool shieldoutf;
    [SyncVar]
    public bool shieldoutl;
    [SyncVar]
    public bool shieldoutr;
    /// <summary>
    /// Local poses for the active shield in each stance. The matching ...Q fields hold Euler angles
    /// in degrees, applied through localEulerAngles, not quaternions.
    /// </summary>
    public Vector3 forwardV = new Vector3(0, 0, -0.3f);
    public Vector3 backV = new Vector3(0, 0, -0.43f);
    public Vector3 leftV = new Vector3(-0.43f, 0, -0.2f);
    public Vector3 rightV = new Vector3(0.43f, 0, -0.2f);
    public Vector3 forwardQ = new Vector3(0, 180, 0);
    public Vector3 backQ = new Vector3(0, 0, 0);
    public Vector3 leftQ = new Vector3(0, 90, 0);
    public Vector3 rightQ = new Vector3(0, -90, 0);
    public CharacterController cc;
    /// <summary>
    /// Moved to layer 10 in Start, on the local player only.
    /// </summary>
    public GameObject[] gosToWeaponLayer;
    /// <summary>
    /// Gates all input in Update. It is set by sAlive and RpcHasShield and cleared by sDie.
    /// </summary>
    public bool hasShield;
    [SerializeField]
    private Pistol_Shoot pistolScript;
    [SerializeField]
    private Shotgun_Shoot shotgunScript;
    [SerializeField]
    private LMG_Shoot lmgScript;
    [SerializeField]
    private SMG_Shoot smgScript;
    [SerializeField]
    private PlayerStats playerStats;
    [SerializeField]
    private WeaponSelect WeaponSelectScript;
    /// <summary>
    /// Only shields[shieldIndex] is moved, shown or hidden; shieldIndex is 0 to 2, set through
    /// changeShield.
    /// </summary>
    public GameObject[] shields;
    public PlayerFlag playerFlag;
    /// <summary>
    /// Chooses the right-click action and the effects of a reflected hit, by comparing against
    /// literal strings such as "absorb" or "knock". Set in shieldSelect.
    /// </summary>
    [SyncVar]
    public string shieldName;
    public int shieldIndex;
    public KnockAbility knockHitBox;
    public GameObject placeAbleP;
    public GameObject placeAbleG;
    public NickController nickController;
    public GameObject placedGO;
    /// <summary>
    /// Clamped to 6 in Update, raised by one per CmdAddAbsorbCharge and emptied by
    /// CmdAbsorbChargeUse.
    /// </summary>
    [SyncVar]
    public int absorbCharge;
    public int reflectDamage; //server side: the damage of the last shot this shield reflected, used in place of what a client sends
    public InputManager inputManager;
    public LayerMask mask;
    /// <summary>
    /// Set when a reflected ray starts and cleared on its first absorb hit, so one reflection adds
    /// at most one absorb charge.
    /// </summary>
    private bool sameShot;
    public LineRenderer laser;
    public LaserMan laserMan;
    public GameObject hitInd;
    public GameObject ShieldHit;
    /// <summary>
    /// canControl gates every input branch in Update; notRespawning gates the delayed gun recheck
    /// in sDie.
    /// </summary>
    public bool canControl = true;
    public bool notRespawning = true;
    public Text chargeText;
    public GameObject ChargeUI;

    void Start()
    {
        // Remote copies of this player keep their original layers.
        if (isLocalPlayer)
        {
            foreach (GameObject go in gosToWeaponLayer)
            {
                go.layer = 10;
            }
        }
    }
    void Update()
    {
        // The clamp runs on every instance, but a SyncVar write only reaches other machines when
        // it happens on the server.
        if (absorbCharge > 6)
        {
            absorbCharge = 6;
        }
        if (hasShield && isLocalPlayer)
        {
            if (shieldName == "absorb")
            {
                chargeText.text = absorbCharge.ToString();
            }
            // Each key toggles its stance: pressing the same key again stows the shield (see
            // CmdShieldPos). Front is refused here while carrying the flag.
            if (Input.GetButtonDown("Fire3") && playerFlag.hasCarryFlag == false && canControl)
            {
                CmdShieldPos(0);
            }
            if (Input.GetButtonDown("sleft") && canControl)
            {
                CmdShieldPos(1);
            }
            if (Input.GetButtonDown("sright")&& canControl)
            {
                CmdShieldPos(2);
            }
            // Knock, place and clone act only while the shield is out front. The knock hitbox
            // stays enabled while the button is held and is disabled on release.
            if (Input.GetMouseButtonDown(1) && shieldoutf && canControl)
            {
                if (shieldName == "knock")
                {
                    knockHitBox.enabled = true;
                }
                if (shieldName == "place")
                {
                    // Placement copies the pose of shields[2] whatever shieldIndex is. The "place"
                    // suffix on the name lets CmdHitPlaceAble find the placed shield by name
                    // later.
                    Vector3 replacePos = shields[2].transform.position;
                    Quaternion replaceRot = shields[2].transform.rotation;
                    string newName = gameObject.name + "place";
                    CmdplaceAble(replacePos, replaceRot, newName);
                }
                if(shieldName == "clone")
                {
                    CmdUseCloneCharge();
                }
            }
            else if (Input.GetMouseButtonUp(1) && canControl && shieldName == "knock")
            {
                knockHitBox.enabled = false;
            }
            // Capture, speed and absorb fire on any right click whatever the stance. Speed runs
            // locally on nickController with no Command.
            if (Input.GetMouseButtonDown(1)&& canControl)
            {
                if(shieldName == "capture")
                {
                    CmdChargeUse();
                }
                if (shieldName == "speed")
                {
                    nickController.SpeedChargeUse();
                }
                if (shieldName == "absorb")
                {
                    CmdAbsorbChargeUse();
                }
            }
        }
    }

    [Command]
    void CmdUseCloneCharge()
    {
        playerStats.ClonerChargeUse();
    }
    [ServerCallback]
    void LateUpdate()
    {
        // Server only. When a front shield meets a carried flag, pickUpFlag stows it. That clears
        // shieldoutf, so this fires once per front deployment: a capture shield gains 2 charges,
        // then stops.
        if (shieldoutf && playerFlag.hasCarryFlag)
        {
            pickUpFlag();
        }
    }
    [Command]
    void CmdChargeUse()
    {
        playerStats.ChargeUse();
    }
    [Command]
    void CmdAbsorbChargeUse()
    {
        // With zero charge nothing is sent. Otherwise the current weapon's name and the whole
        // charge (at most 6) go to inputManager, and the count resets to 0.
        if (absorbCharge > 0)
        {
            inputManager.AbsorbCharge(WeaponSelectScript.CurrentWeapon, absorbCharge);
            absorbCharge = 0;
        }
    }
    [Command]
    void CmdShieldPos(int button)
    {
        if (button == 0)
        {
            if (!shieldoutf)
            {
                shieldoutl = false;
                shieldoutr = false;
                shieldoutf = true;
                RpcShieldFront();
            }
            else
            {
                shieldoutf = false;
                shieldoutl = false;
                shieldoutr = false;
                RpcShieldBack();
            }
        }
        if (button == 1)
        {
            if (!shieldoutl)
            {
                shieldoutf = false;
                shieldoutr = false;
                shieldoutl = true;
                RpcShieldLeft();
            }
            else
            {
                shieldoutf = false;
                shieldoutl = false;
                shieldoutr = false;
                RpcShieldBack();
            }
        }
        if (button == 2)
        {
            if (!shieldoutr)
            {
                shieldoutf = false;
                shieldoutl = false;
                shieldoutr = true;
                RpcShieldRight();
            }
            else
            {
                shieldoutf = false;
                shieldoutl = false;
                shieldoutr = false;
                RpcShieldBack();
            }
        }
    }
    [Command]
    public void CmdShieldFront()
    {
        shieldoutl = false;
        shieldoutr = false;
        shieldoutf = true;
        RpcShieldFront();
    }
    [Command]
    public void CmdShieldBack()
    {
        shieldoutf = false;
        shieldoutl = false;
        shieldoutr = false;
        RpcShieldBack();
    }
    [ClientRpc]
    public void RpcCreateReflect(Vector3 hitPoint, int damage, string gunName)
    {
        if (isLocalPlayer)
        {
            sameShot = true;
            Ray ray = new Ray(hitPoint, gameObject.transform.forward);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                Hit(hit, damage, gunName);
                LaserBeam(hit, hitPoint);
                CmdGunShot(hit.point, gunName);
            }
        }
    }
    void Hit(RaycastHit hit, int dmg, string gunName)
    {
        if (hit.collider.name == "BlueCarl")
        {
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;
            CmdHitPlayer(playerName, dmg);
            hitInd.SetActive(true);
            StartCoroutine("hitIndi", 0.15f);

        }
        if (hit.collider.tag == "clone")
        {
            string owner = hit.collider.gameObject.GetComponentInParent<CloneMovement>().owner;
            CmdHitClone(owner);
            hitInd.SetActive(true);
            StartCoroutine("hitIndi", 0.15f);
        }
        if (hit.collider.tag == "cloneS")
        {
            ShieldHit.SetActive(true);
            StartCoroutine("sHitIndi", 0.15f);
        }
        if (hit.collider.tag == "shield")
        {
            string playerName = hit.collider.GetComponentInParent<SyncRot>().gameObject.name;
            CmdHitShield(playerName, dmg);
            ShieldHit.SetActive(true);
            StartCoroutine("sHitIndi", 0.15f);
            // A deployed slower shield slows this reflecting player's own controller, not the
            // shield's owner.
            if (hit.collider.gameObject.name == "slower")
            {
                if (!hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack())
                {
                    nickController.slower();
                }
            }
            if(hit.collider.gameObject.name == "absorb")
            {
                // The shield's owner gains a charge only while below 6, only with the shield
                // deployed, and only once per reflected ray.
                if(hit.collider.GetComponentInParent<SheildHandaler>().absorbCharge < 6)
                {
                    if (sameShot)
                    {
                        sameShot = false;
                        if (!hit.collider.GetComponentInParent<SheildHandaler>().IsOnBack())
                        {
                            CmdAddAbsorbCharge(playerName);
                        }
                    }
                }
            }
            if(hit.collider.gameObject.name == "life")
            {
                // Heals the shield's owner by half of this player's server-side reflectDamage.
                CmdLifeShieldHit(dmg, playerName);
            }
            if (hit.collider.gameObject.name == "reflect")
            {
                // Only a front-deployed reflector bounces the shot again. Each bounce halves
                // reflectDamage with integer division: 40 becomes 20, then 10, and 1 becomes 0.
                if (hit.collider.GetComponentInParent<SheildHandaler>().shieldoutf == true)
                {
                    CmdReflectHit(playerName, hit.point, dmg, gunName);
                }
            }
        }
        if (hit.collider.tag == "placedShield")
        {
            ShieldHit.SetActive(true);
            StartCoroutine("sHitIndi", 0.15f);
            CmdHitPlaceAble(hit.collider.gameObject.name, dmg);
        }
    }
    [Command]
    void CmdHitClone(string owner)
    {
        // Resolves the clone's owner by name and has their PlayerStats remove the clone.
        GameObject player = GameObject.Find(owner);
        player.GetComponent<PlayerStats>().DestroyClone();
    }
    [Command]
    void CmdLifeShieldHit(int dmg, string playerNme)
    {
        // The dmg argument is not read; reflectDamage 30 adds 15 straight to currentHealth.
        GameObject player = GameObject.Find(playerNme);
        PlayerStats stats = player.GetComponent<PlayerStats>();
        stats.currentHealth = stats.currentHealth + (reflectDamage/2);
    }
    [Command]
    void CmdReflectHit(string name, Vector3 hitPoint, int damage, string gunName)
    {
        // Runs on this player's server instance, so halfDmg comes from this player's
        // reflectDamage. It is stored on the next reflector before its owner's client is told to
        // cast.
        GameObject shieldUser = GameObject.Find(name);
        int halfDmg = reflectDamage / 2;
        shieldUser.GetComponent<SheildHandaler>().reflectDamage = halfDmg;
        shieldUser.GetComponent<SheildHandaler>().RpcCreateReflect(hitPoint, halfDmg, gunName);
    }
    [Command]
    void CmdAddAbsorbCharge(string name)
    {
        // Adds one charge; the cap of 6 is checked on the client in Hit and enforced by the clamp
        // in Update.
        GameObject player = GameObject.Find(name);
        SheildHandaler handler = player.GetComponent<SheildHandaler>();
        handler.absorbCharge = handler.absorbCharge + 1;
    }
    void LaserBeam(RaycastHit hit, Vector3 origin)
    {
        // Draws from the reflection origin to the hit point. Each call starts its own 0.2 s
        // laserTime coroutine, which hides the line.
        laser.SetPosition(0, origin);
        laser.SetPosition(1, hit.point);
        laser.enabled = true;
        StartCoroutine(laserTime());
    }
    [Command]
    public void CmdHitPlayer(string playerName, int damage)
    {
        // Deals reflectDamage, credited to this player's name; the damage argument is not read.
        GameObject player = GameObject.Find(playerName);
        player.GetComponent<PlayerStats>().TakeDamage(reflectDamage, gameObject.name);
    }
    [Command]
    public void CmdHitShield(string playerName, int damage)
    {
        // Also uses reflectDamage rather than the damage argument.
        GameObject player = GameObject.Find(playerName);
        player.GetComponent<PlayerStats>().ShieldTakeDamage(reflectDamage);
    }
    [Command]
    public void CmdHitPlaceAble(string playerName, int damage)
    {
        GameObject player = GameObject.Find(playerName);
        GameObject placer = player.GetComponent<PlaceableShield>().placer;
        placer.GetComponent<PlayerStats>().placeAbleTakeDmg(reflectDamage);
    }
    [Command]
    void CmdGunShot(Vector3 hitPoint, string gunName)
    {
        // Passes the reflected shot's end point and gun name to laserMan on the server.
        laserMan.CallReceiveShot(hitPoint, gunName);
    }
    /// <summary>
    /// Started by name with StartCoroutine("hitIndi", 0.15f), so renaming this method breaks that
    /// call with no compile error; sHitIndi is the same.
    /// </summary>
    IEnumerator hitIndi(float s)
    {
        yield return new WaitForSeconds(s);
        hitInd.SetActive(false);
    }
    IEnumerator sHitIndi(float s)
    {
        yield return new WaitForSeconds(s);
        ShieldHit.SetActive(false);
    }
    IEnumerator laserTime()
    {
        yield return new WaitForSeconds(0.2f);
        laser.enabled = false;
    }
    [ClientRpc]
    public void RpcShieldFront()
    {
        if (isLocalPlayer)
        {
            if (playerFlag.hasCarryFlag == false)
            {
                string currentWeapon = WeaponSelectScript.CurrentWeapon;
                if (currentWeapon == "pistol")
                {
                    pistolScript.noGun();
                    pistolScript.bulletDev = 0;
                }
                if (currentWeapon == "shotgun")
                {
                    shotgunScript.noGun();
                    shotgunScript.bulletDev = 0;
                }
                if (currentWeapon == "lmg")
                {
                    lmgScript.noGun();
                    lmgScript.bulletDev = 0;
                }
                if (currentWeapon == "smg")
                {
                    smgScript.noGun();
                    smgScript.bulletDev = 0;
                }
                shields[shieldIndex].transform.localPosition = forwardV;
                shields[shieldIndex].transform.localEulerAngles = forwardQ;
            }
            else
            {
                CmdFailedForwardTest();
            }
        }
        else
        {
            OPShieldPos(forwardV, forwardQ, true);
        }
    }
    [Command]
    void CmdFailedForwardTest()
    {
        shieldoutf = false;
        shieldoutr = false;
        shieldoutl = false;
    }
    [ClientRpc]
    public void RpcShieldBack()
    {
        if (isLocalPlayer)
        {
            string currentWeapon = WeaponSelectScript.CurrentWeapon;
            if (currentWeapon == "pistol")
            {
                pistolScript.Gun();
                pistolScript.bulletDev = 0;
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.Gun();
                shotgunScript.bulletDev = 0;
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.Gun();
                lmgScript.bulletDev = 0;
            }
            if (currentWeapon == "smg")
            {
                smgScript.Gun();
                smgScript.bulletDev = 0;
            }
            shields[shieldIndex].transform.localPosition = backV;
            shields[shieldIndex].transform.localEulerAngles = backQ;
        }
        else
        {
            OPShieldPos(backV, backQ, false);
        }
    }
    [ClientRpc]
    public void RpcShieldRight()
    {
        if (isLocalPlayer)
        {
            string currentWeapon = WeaponSelectScript.CurrentWeapon;
            if (currentWeapon == "pistol")
            {
                pistolScript.Gun();
                pistolScript.bulletDev = 0.03f;
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.Gun();
                shotgunScript.bulletDev = 0.05f;
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.Gun();
                lmgScript.bulletDev = 0.04f;
            }
            if (currentWeapon == "smg")
            {
                smgScript.Gun();
                smgScript.bulletDev = 0.05f;
            }
            shields[shieldIndex].transform.localPosition = rightV;
            shields[shieldIndex].transform.localEulerAngles = rightQ;
        }
        else
        {
            OPShieldPos(rightV, rightQ, false);
        }
    }

    [ClientRpc]
    public void RpcShieldLeft()
    {
        if (isLocalPlayer)
        {
            string currentWeapon = WeaponSelectScript.CurrentWeapon;
            if (currentWeapon == "pistol")
            {
                pistolScript.Gun();
                pistolScript.bulletDev = 0.03f;
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.Gun();
                shotgunScript.bulletDev = 0.05f;
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.Gun();
                lmgScript.bulletDev = 0.04f;
            }
            if (currentWeapon == "smg")
            {
                smgScript.Gun();
                smgScript.bulletDev = 0.05f;
            }
            shields[shieldIndex].transform.localPosition = leftV;
            shields[shieldIndex].transform.localEulerAngles = leftQ;
        }
        else
        {
            OPShieldPos(leftV, leftQ, false);
        }
    }
    public void OPShieldPos(Vector3 pos, Vector3 angles, bool isFront)
    {
        shields[shieldIndex].transform.localPosition = pos;
        shields[shieldIndex].transform.localEulerAngles = angles;
        if (isFront)
        {
            string currentWeapon = WeaponSelectScript.CurrentWeapon;
            if (currentWeapon == "pistol")
            {
                pistolScript.noGunThird();
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.noGunThird();
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.noGunThird();
            }
            if (currentWeapon == "smg")
            {
                smgScript.noGunThird();
            }
        }
        else
        {
            string currentWeapon = WeaponSelectScript.CurrentWeapon;
            if (currentWeapon == "pistol")
            {
                pistolScript.GunThird();
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.GunThird();
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.GunThird();
            }
            if (currentWeapon == "smg")
            {
                smgScript.GunThird();
            }
        }
    }
    [Command]
    public void CmdplaceAble(Vector3 pos, Quaternion rot, string name)
    {
        if (playerStats.currentShieldHealth > 0)
        {
            bool isPurple = GetComponent<PlayerFlag>().isRed;
            playerStats.ShieldTakeDamage(300);
            playerStats.placeAbleHealth = 300;
            RpcplaceAble(pos, rot, isPurple, name);
            placedGO = Instantiate(placeAbleP, pos, rot);
            placedGO.GetComponentInChildren<PlaceableShield>().placer = gameObject;
            placedGO.GetComponentInChildren<PlaceableShield>().gameObject.name = name;
            WeaponSelectScript.SelectShieldDummy();
        }
    }
    [ClientRpc]
    void RpcHasShield()
    {
        if (isLocalPlayer)
        {
            hasShield = true;
            shieldIndex = 0;
        }
    }
    [ClientRpc]
    public void RpcplaceAble(Vector3 pos, Quaternion rot, bool isPurple, string placedName)
    {
        if (isPurple)
        {
            playerStats.placeAble = Instantiate(placeAbleP, pos, rot);
            playerStats.placeAble.GetComponentInChildren<PlaceableShield>().gameObject.name = placedName;
        }
        else
        {
            playerStats.placeAble = Instantiate(placeAbleG, pos, rot);
            playerStats.placeAble.GetComponentInChildren<PlaceableShield>().gameObject.name = placedName;
        }
        playerStats.placeAble.GetComponentInChildren<PlaceableShield>().placer = gameObject;
    }

    public void sDie()
    {
        hasShield = false;
        shields[shieldIndex].SetActive(false);
        shields[shieldIndex].transform.localPosition = backV;
        shields[shieldIndex].transform.localEulerAngles = backQ;
        string currentWeapon = WeaponSelectScript.CurrentWeapon;
        if (currentWeapon == "pistol")
        {
            pistolScript.Gun();
            pistolScript.bulletDev = 0;
        }
        if (currentWeapon == "shotgun")
        {
            shotgunScript.Gun();
            shotgunScript.bulletDev = 0;
        }
        if (currentWeapon == "lmg")
        {
            lmgScript.Gun();
            lmgScript.bulletDev = 0;
        }
        if (currentWeapon == "smg")
        {
            smgScript.Gun();
            smgScript.bulletDev = 0;
        }
        if (isLocalPlayer == false)
        {
            if (currentWeapon == "pistol")
            {
                pistolScript.GunThird();
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.GunThird();
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.GunThird();
            }
            if (currentWeapon == "smg")
            {
                smgScript.GunThird();
            }
        }
        // Unless respawning, the same restore runs again 0.5 s later, so a gun hidden in between
        // is shown again.
        if (notRespawning)
        {
            StartCoroutine(DoubleCheckHasGunAfterShieldDies(currentWeapon));
        }
    }

    IEnumerator DoubleCheckHasGunAfterShieldDies(string currentWeapon)
    {
        yield return new WaitForSeconds(0.5f);
        if (currentWeapon == "pistol")
        {
            pistolScript.Gun();
            pistolScript.bulletDev = 0;
        }
        if (currentWeapon == "shotgun")
        {
            shotgunScript.Gun();
            shotgunScript.bulletDev = 0;
        }
        if (currentWeapon == "lmg")
        {
            lmgScript.Gun();
            lmgScript.bulletDev = 0;
        }
        if (currentWeapon == "smg")
        {
            smgScript.Gun();
            smgScript.bulletDev = 0;
        }
        if (isLocalPlayer == false)
        {
            if (currentWeapon == "pistol")
            {
                pistolScript.GunThird();
            }
            if (currentWeapon == "shotgun")
            {
                shotgunScript.GunThird();
            }
            if (currentWeapon == "lmg")
            {
                lmgScript.GunThird();
            }
            if (currentWeapon == "smg")
            {
                smgScript.GunThird();
            }
        }
    }
    [ServerCallback]
    public void DoShieldBack()
    {
        shieldoutf = false;
        shieldoutl = false;
        shieldoutr = false;
        RpcShieldBack();
    }
    public void sAlive()
    {
        // Hides every shield, then shows only the selected one. The owner sees the charge UI for
        // capture, speed, absorb and clone, and not for other shield types.
        hasShield = true;
        foreach(GameObject shield in shields)
        {
            shield.SetActive(false);
        }
        shields[shieldIndex].SetActive(true);
        if (isLocalPlayer)
        {
            if (shieldName == "capture" || shieldName == "speed" || shieldName == "absorb" || shieldName == "clone")
            {
                ChargeUI.SetActive(true);
            }
            else
            {
                ChargeUI.SetActive(false);
            }
        }
    }

    public void shieldSelect(string sType, string sName)
    {
        shieldName = sName;
        if (sName == "slower")
        {
            playerStats.trueName = "Slower";
            playerStats.changeHealth(200);
        }
        if (sName == "capture")
        {
            playerStats.trueName = "Capturer";
            playerStats.changeHealth(200);
        }
        if (sName == "knock")
        {
            playerStats.trueName = "Knock Back";
            playerStats.changeHealth(250);
        }
        if (sName == "place")
        {
            playerStats.trueName = "Placeable";
            playerStats.changeHealth(300);
        }
        if (sName == "speed")
        {
            playerStats.trueName = "Speedster";
            playerStats.changeHealth(200);
        }
        if (sName == "dummy")
        {
            playerStats.trueName = "Mini";
            playerStats.changeHealth(100);
            RpcHasShield();
        }
        if (sName == "absorb")
        {
            playerStats.trueName = "Absorber";
            playerStats.changeHealth(300);
        }
        if (sName == "reflect")
        {
            playerStats.trueName = "Reflector";
            playerStats.changeHealth(250);
        }
        if (sName == "life")
        {
            playerStats.trueName = "Life Link";
            playerStats.changeHealth(200);
        }
        if (sName == "clone")
        {
            playerStats.trueName = "Cloner";
            playerStats.changeHealth(250);
        }
    }
    [ServerCallback]
    public void pickUpFlag()
    {
        // Capture gains 2 charges on every call whatever the stance. A front shield is then stowed
        // on the server and on every client.
        if (shieldName == "capture")
        {
            playerStats.charges = playerStats.charges + 2;
        }
        if (shieldoutf)
        {
            shieldoutf = false;
            shieldoutl = false;
            shieldoutr = false;
            RpcShieldBack();
        }
    }
    public void changeShield(string sType){
        // Maps "shield1" to "shield3" onto index 0 to 2; any other string leaves shieldIndex
        // unchanged.
        if (sType == "shield1")
        {
            shieldIndex = 0;
        }
        if(sType == "shield2")
        {
            shieldIndex = 1;
        }
        if (sType == "shield3")
        {
            shieldIndex = 2;
        }
    }
    public bool IsOnBack()
    {
        // True only when none of the three stance flags is set.
        if (shieldoutf == false && shieldoutl == false && shieldoutr == false)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Plain get and set on absorbCharge; writing through it is the same as writing the field.
    /// </summary>
    public int NetworkabsorbCharge
    {
        get { return absorbCharge; }
        set { absorbCharge = value; }
    }

    /// <summary>
    /// Public entry point that lets other code start a reflection; called on the server, it goes
    /// out to clients as RpcCreateReflect.
    /// </summary>
    public void CallRpcCreateReflect(Vector3 hitPoint, int damage, string gunName)
    {
        RpcCreateReflect(hitPoint, damage, gunName);
    }
}
