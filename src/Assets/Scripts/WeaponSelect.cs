/*
 * Runs the per-player loadout screen in a networked match, where the owning client picks a gun and
 * a shield and the server validates and applies them. The server fetches the player's games-played
 * count, turns it into gun and shield unlock tiers, and syncs those tiers so the client can show
 * which buttons are open. Each client pick goes through a Command that rechecks the tier;
 * deploying then asks the server, which clears canDeploy and answers with RpcDeploy. After the
 * local player spawns, CmdHasDeployed commits the pending gun, applies shield effects and
 * broadcasts the models. A five-second server countdown, started each time the screen opens, sets
 * canDeploy again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class WeaponSelect : NetworkBehaviour
{

    /// <summary>
    /// Root of the selection UI; deploy checks whether it is active before reacting to the space
    /// key, and RpcDeploy hides it.
    /// </summary>
    public GameObject WeaponSelectCanvas;
    /// <summary>
    /// Third-person gun models shown to other players; each is matched by its GameObject name
    /// against the weapon string ("pistol", "shotgun", "lmg", "smg").
    /// </summary>
    public GameObject[] OPWeapons;
    /// <summary>
    /// First-person gun models for the owning player, matched by GameObject name the same way as
    /// OPWeapons.
    /// </summary>
    public GameObject[] FPWeapons;
    /// <summary>
    /// Shooting components addressed by index: RpcWeaponSelected uses 1 pistol, 2 shotgun, 3 lmg, 4
    /// smg and 0 for an empty or unknown name, so the array needs at least five entries.
    /// </summary>
    public Behaviour[] GunScripts;
    /// <summary>
    /// Index of the gun script enabled last; EnableWS disables that entry before a new pick enables
    /// another one.
    /// </summary>
    private int GunScriptIndex;
    public Camera FPCam;

    private GameObject mainCam;

    public DevConsole devCons;

    [SyncVar]
    public string CurrentWeapon = string.Empty;

    /// <summary>
    /// Server-side pending pick, set only by CmdWeaponSelected after the unlock check; while it is
    /// empty the server refuses to deploy.
    /// </summary>
    private string spawnWeapon = string.Empty;

    private bool weaponSelectOpen = false;

    [SyncVar(hook = "showDeployButton")]
    public bool canDeploy;
    /// <summary>
    /// Client-side countdown shown in timerText, counting down from the value sent by
    /// RpcStartTimer.
    /// </summary>
    public float timer;
    public bool canControl = true;
    public GameObject DeployButton;
    public Text timerText;
    /// <summary>
    /// Whole seconds shown to the player, worked out from timer in Update.
    /// </summary>
    private int tim;

    /// <summary>
    /// Server-side countdown; Update turns it into canDeploy = true when it drops below zero.
    /// </summary>
    private float timerServer;


    public SheildHandaler ShieldHand;
    /// <summary>
    /// Shield holder objects whose names ("shield1", "shield2", "shield3") are matched against the
    /// shield type in RpcShieldSelected.
    /// </summary>
    public GameObject[] Shields;


    [SyncVar]
    public string CurrentShieldName = string.Empty;
    [SyncVar]
    public string CurrentShieldType = string.Empty;
    [SyncVar]
    public string CurrentShieldClass = string.Empty;


    /// <summary>
    /// Shield materials: entries 0, 1 and 3 are the rim colours for offensive, utility and
    /// defensive shields, and the same indices double as colours picked by a shield's position in
    /// its class list.
    /// </summary>
    public Material[] Colors;
    /// <summary>
    /// Per-class shield name lists; the index of a name here chooses the Colors entry for the
    /// shield's face.
    /// </summary>
    public string[] utilityShields;
    public string[] offensiveShields;
    public string[] defensiveShields;

    public GameObject playerCam;
    public CanvasGroup PlayerHud;

    public GameObject[] Tooltips;

    public InputManager inputManager;

    //UI Elements
    public Image PistolButton;
    public Image ShotgunButton;
    public Image LMGButton;
    public Image SMGButton;
    public Image SlowButton;
    public Image SpeedButton;
    public Image KnockButton;
    public Image AbsorbButton;
    public Image ReflectButton;
    public Image CaptureButton;
    public Image PlaceButton;
    public Image LifeButton;
    public Image CloneButton;
    public Text ShieldNameUI;

    [SyncVar(hook = "UpdateShieldLocks")]
    private int ShieldUnlocks;
    /// <summary>
    /// Overlay images on the shield buttons, ordered by tier; hiding the first N images shows those
    /// N shields as open.
    /// </summary>
    public GameObject[] ShieldButtons;

    [SyncVar(hook = "UpdateGunLocks")]
    private int GunUnlocks;
    public GameObject[] GunButtons;
    

    /// <summary>
    /// Lock icons flashed for two seconds when a locked item is clicked; RpcDeploy hides all of
    /// them.
    /// </summary>
    public GameObject ShotLock;
    public GameObject LMGLock;
    public GameObject SMGLock;
    public GameObject LifeLock;
    public GameObject ReflectorLock;
    public GameObject SpeedLock;
    public GameObject KnockLock;
    public GameObject CaptureLock;
    public GameObject AbsorbLock;
    public GameObject PlaceLock;
    public GameObject CloneLock;

    /// <summary>
    /// Button tints: the chosen gun or shield gets the green tint and the rest of its group go back
    /// to grey.
    /// </summary>
    private Color buttonColor = new Color32(50, 50, 50, 255);
    private Color selectedButtonColor = new Color32(61, 114, 63, 255);



    public Camera KarlCam;
    /// <summary>
    /// Endpoints that CmdHasDeployed posts the chosen shield and gun to after each deploy.
    /// </summary>
    private string ShieldDataURL = "http://game-stats.example/ShieldData.php";
    private string GunDataURL = "http://game-stats.example/GunData.php";



    // Use this for initialization
    void Start()
    {
        // Only the owning client opens the screen at start, since EnableWS sends a Command and
        // changes cameras and the cursor.
        if (isLocalPlayer)
        {
            mainCam = GameObject.Find("Main Camera");
            EnableWS();
        }
    }

    [ServerCallback]
    public void UpdateShieldUnlocks()
    {
        // The lookup is asynchronous; the tiers are set on the server when the request returns and
        // reach clients through the SyncVar hooks.
        StartCoroutine(GetNumofGames());
    }

    IEnumerator GetNumofGames()
    {
        string GamesPlayedURL = "http://game-stats.example/GetGamesPlayed.php";
        WWWForm formGP = new WWWForm();
        // Strips '@' and '~' from the object name before using it as the player name in the
        // request.
        var nameTrimmed = name.Trim(new char[] { '@', '~' });
        Debug.Log("Names: " + nameTrimmed);
        formGP.AddField("playerName", nameTrimmed);

        WWW getGP = new WWW(GamesPlayedURL, formGP);
        yield return getGP;
        Debug.Log(getGP.text);

        int numOfGames;
        // Text that is not a number leaves numOfGames at 0.
        int.TryParse(getGP.text, out numOfGames); //a failed request counts as no games: the first tier

        //SHIELDS
        if (numOfGames >= 0)
        {
            ShieldUnlocks = 1;
            if (numOfGames >= 1)
            {
                ShieldUnlocks = 2;
                if (numOfGames >= 3)
                {
                    ShieldUnlocks = 3;
                    if (numOfGames >= 6)
                    {
                        ShieldUnlocks = 4;
                        if (numOfGames >= 8)
                        {
                            ShieldUnlocks = 5;
                            if (numOfGames >= 10)
                            {
                                ShieldUnlocks = 6;
                                if (numOfGames >= 13)
                                {
                                    ShieldUnlocks = 7;
                                    if (numOfGames >= 16)
                                    {
                                        ShieldUnlocks = 8;
                                        if (numOfGames >= 19)
                                        {
                                            ShieldUnlocks = 9;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        //GUNS
        if (numOfGames >= 0)
        {
            GunUnlocks = 1;
            if (numOfGames >= 2)
            {
                GunUnlocks = 2;
                if (numOfGames >= 4)
                {
                    GunUnlocks = 3;
                    if (numOfGames >= 5)
                    {
                        GunUnlocks = 4;
                    }
                }
            }
        }
        
        RpcShowShieldButtons(ShieldUnlocks);
    }


    [ClientRpc]
    void RpcShowShieldButtons(int shieldUnlocks)
    {
        // Only the owner's UI changes; the loop hides overlays from the highest open tier down to
        // index 0.
        if (isLocalPlayer)
        {
            for (var p = ShieldUnlocks; p > 0; p--)
            {
                ShieldButtons[p - 1].GetComponent<Image>().enabled = false;
            }
        }
    }

    public void TeamSelectedCanDeploy()
    {

    }

    /// <summary>
    /// SyncVar hook, run on clients when the tier changes; UNet does not store the value itself
    /// when a hook is set, so the first line does. For unlocks 3 the loop hides the overlays at
    /// indices 2, 1 and 0; ShieldButtons must hold at least that many entries.
    /// </summary>
    void UpdateShieldLocks(int unlocks)
    {
        ShieldUnlocks = unlocks;
        if (isLocalPlayer)
        {
            for (var p = ShieldUnlocks; p > 0; p--)
            {
                ShieldButtons[p - 1].GetComponent<Image>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Same as UpdateShieldLocks for gun buttons; GunButtons needs at least four entries to cover
    /// tier 4.
    /// </summary>
    void UpdateGunLocks(int unlocks)
    {
        GunUnlocks = unlocks;
        if (isLocalPlayer)
        {
            for (var p = GunUnlocks; p > 0; p--)
            {
                GunButtons[p - 1].GetComponent<Image>().enabled = false;
            }
        }
    }


    [Command]
    void CmdStartRespawnCountDown()
    {
        StartDeployTimer();
    }


    /// <summary>
    /// Opens the loadout screen for the owning client: starts the server countdown, hands the
    /// cursor and view to the menu, and turns off the active gun script. It then calls the Select
    /// method for the current gun and shield, which highlights the buttons again and sends the same
    /// pick back to the server so spawnWeapon and the shield are set for the next deploy. Strings
    /// that match no case select nothing, so a first-time player must pick before deploying.
    /// </summary>
    public void EnableWS()
    {
        CmdStartRespawnCountDown();
        KarlCam.enabled = false;
        GetComponent<CursorLock>().unlockCursor();
        GetComponent<NickController>().canControl = false;

        mainCam.SetActive(true);
        FPCam.enabled = false;

        WeaponSelectCanvas.SetActive (true);
        GunScripts[GunScriptIndex].enabled = false;

        weaponSelectOpen = true;

        if(CurrentWeapon == "pistol"){SelectPistol();}
        if(CurrentWeapon == "shotgun"){SelectShotgun();}
        if(CurrentWeapon == "smg"){SelectSmg();}
        if(CurrentWeapon == "lmg"){SelectLmg();}

        if(CurrentShieldName == "capture"){SelectShieldCapture();}
        if(CurrentShieldName == "slower"){SelectShieldSlow();}
        if(CurrentShieldName == "knock"){SelectShieldKnockback();}
        if(CurrentShieldName == "place"){SelectShieldPlace();}
        if(CurrentShieldName == "speed"){SelectShieldSpeed();}
        if(CurrentShieldName == "absorb"){SelectShieldAbsorb();}
        if(CurrentShieldName == "reflect"){SelectShieldReflect();}
        if(CurrentShieldName == "life"){SelectShieldLife();}
        if(CurrentShieldName == "clone"){SelectShieldClone();}
    }

    /// <summary>
    /// Sets the spread value of the component for the current weapon back to zero; GetComponent has
    /// to find that shooting component on this object.
    /// </summary>
    public void ResetBulletDev()
    {
        if (CurrentWeapon == "pistol")
        {
            GetComponent<Pistol_Shoot>().bulletDev = 0f;
        }
        if (CurrentWeapon == "shotgun")
        {
            GetComponent<Shotgun_Shoot>().bulletDev = 0f;
        }
        if (CurrentWeapon == "lmg")
        {
            GetComponent<LMG_Shoot>().bulletDev = 0f;
        }
        if (CurrentWeapon == "smg")
        {
            GetComponent<SMG_Shoot>().bulletDev = 0f;
        }
    }

    void Update()
    {
        if (isLocalPlayer)
        {
            if (weaponSelectOpen)
            {
                // Keeps the cursor free while the menu is open, even if other code has hidden or
                // locked it.
                if (!Cursor.visible)
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                }
            }


            // Space works as the deploy button, but only while the menu is showing and canControl
            // is true; the server still decides.
            if (Input.GetKeyDown(KeyCode.Space))
            {

                if (WeaponSelectCanvas.activeInHierarchy && canControl)
                {

                    DeployButtonPress();

                }

            }

            // Counts down and clamps at zero; the display adds one to the integer part, so 4.3 s
            // shows "5" and 0.2 s shows "1", and the text is hidden once timer reaches 0.
            timer -= Time.deltaTime;
            if (timer < 0.0f)
            {
                timer = 0.0f; 
            }

            if (timer >= 0)
            {
                tim = (int)timer + 1;
                timerText.text = tim.ToString();

            }

            if (timer <= 0.0f)
            {
                timerText.enabled = false;
            }

        }


        // Runs on every instance but only matters on the server, where StartDeployTimer sets
        // timerServer. Once the value goes below zero, canDeploy is set and the counter goes back
        // to 0, so the branch fires once per countdown.
        if (timerServer > 0.0f)
        {
            if (timerServer - Time.deltaTime == 0)
            {
                timerServer = -1.0f;
            }
            else
            {
                timerServer -= Time.deltaTime;
            }

        }
        if (timerServer < 0.0f)
        {
            canDeploy = true;
            timerServer = 0.0f;
        }

    }


    /// <summary>
    /// Tier 1 is the lowest tier set, so the pistol has no lock icon; the client check only tints
    /// the button, and CmdWeaponSelected checks the tier again on the server.
    /// </summary>
    public void SelectPistol()
    {
        
        if (GunUnlocks >= 1)
        {
            PistolButton.color = selectedButtonColor;
            ShotgunButton.color = buttonColor;
            SMGButton.color = buttonColor;
            LMGButton.color = buttonColor;


            CmdWeaponSelected("pistol");
        }
    }


    /// <summary>
    /// Below tier 2 the lock icon shows instead and nothing is sent to the server.
    /// </summary>
    public void SelectShotgun()
    {
        
        if (GunUnlocks >= 2)
        {
            PistolButton.color = buttonColor;
            ShotgunButton.color = selectedButtonColor;
            SMGButton.color = buttonColor;
            LMGButton.color = buttonColor;

            CmdWeaponSelected("shotgun");
        }
        else {
            ShotLock.SetActive(true);
            StartCoroutine(hideLock(ShotLock));
        }
    }
    /// <summary>
    /// Hides the given lock icon two seconds after it is shown; clicking again starts another
    /// coroutine for the same icon.
    /// </summary>
    private IEnumerator hideLock(GameObject lockIcon)
    {
        yield return new WaitForSeconds(2);
        lockIcon.SetActive(false);
    }


    public void SelectLmg()
    {
        if (GunUnlocks >= 3)
        {
            PistolButton.color = buttonColor;
            ShotgunButton.color = buttonColor;
            SMGButton.color = buttonColor;
            LMGButton.color = selectedButtonColor;

            CmdWeaponSelected("lmg");
        }else {
            LMGLock.SetActive(true);
            StartCoroutine(hideLock(LMGLock));
        }
    }


    public void SelectSmg()
    {
        if (GunUnlocks >= 4)
        {
            PistolButton.color = buttonColor;
            ShotgunButton.color = buttonColor;
            SMGButton.color = selectedButtonColor;
            LMGButton.color = buttonColor;

            CmdWeaponSelected("smg");
        }else {
            SMGLock.SetActive(true);
            StartCoroutine(hideLock(SMGLock));
        }
    }


    /// <summary>
    /// Each shield selector sends a (type, name, class) triple that must match the table in
    /// IsShieldUnlocked exactly, or the server ignores it; capture needs tier 6.
    /// </summary>
    public void SelectShieldCapture()
    {
        if (ShieldUnlocks >= 6)
        {
            CaptureButton.color = selectedButtonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield2", "capture", "defensive");
        }else {
            CaptureLock.SetActive(true);
            StartCoroutine(hideLock(CaptureLock));
        }
    }

    /// <summary>
    /// Slow needs tier 1, the lowest tier set, so like the pistol it has no lock icon.
    /// </summary>
    public void SelectShieldSlow()
    {
        if (ShieldUnlocks >= 1)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = selectedButtonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield1", "slower", "utility");
        }
    }

    public void SelectShieldKnockback()
    {
        if (ShieldUnlocks >= 5)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = selectedButtonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;
            CmdShieldSelected("shield3", "knock", "offensive");
        }else {
            KnockLock.SetActive(true);
            StartCoroutine(hideLock(KnockLock));
        }
    }

    public void SelectShieldPlace()
    {
        if (ShieldUnlocks >= 8)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = selectedButtonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield3", "place", "defensive");
        }else {
            PlaceLock.SetActive(true);
            StartCoroutine(hideLock(PlaceLock));
        }
    }

    public void SelectShieldSpeed()
    {
        if (ShieldUnlocks >= 4)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = selectedButtonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield1", "speed", "utility");
        }else {
            SpeedLock.SetActive(true);
            StartCoroutine(hideLock(SpeedLock));
        }
    }

    public void SelectShieldAbsorb()
    {
        if (ShieldUnlocks >= 7)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = selectedButtonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield3", "absorb", "offensive");
        }else {
            AbsorbLock.SetActive(true);
            StartCoroutine(hideLock(AbsorbLock));
        }
    }

    public void SelectShieldReflect()
    {
        if (ShieldUnlocks >= 3)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = selectedButtonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield1", "reflect", "offensive");
        }else {
            ReflectorLock.SetActive(true);
            StartCoroutine(hideLock(ReflectorLock));
        }
    }

    public void SelectShieldLife()
    {
        if (ShieldUnlocks >= 2)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = selectedButtonColor;
            CloneButton.color = buttonColor;

            CmdShieldSelected("shield2", "life", "defensive");
        }else {
            LifeLock.SetActive(true);
            StartCoroutine(hideLock(LifeLock));
        }
    }

    public void SelectShieldClone()
    {
        if (ShieldUnlocks >= 9)
        {
            CaptureButton.color = buttonColor;
            SlowButton.color = buttonColor;
            KnockButton.color = buttonColor;
            PlaceButton.color = buttonColor;
            SpeedButton.color = buttonColor;
            AbsorbButton.color = buttonColor;
            ReflectButton.color = buttonColor;
            LifeButton.color = buttonColor;
            CloneButton.color = selectedButtonColor;

            CmdShieldSelected("shield2", "clone", "utility");
        }else {
            CloneLock.SetActive(true);
            StartCoroutine(hideLock(CloneLock));
        }
    }

    /// <summary>
    /// Server-only; gives the player a placeholder shield without the unlock check. CmdHasDeployed
    /// replaces it with the place shield on deploy.
    /// </summary>
    [Server]
    public void SelectShieldDummy()
    {
        ShieldSelect("shield1", "dummy", "dummy");
    }


    public void DeployButtonPress()
    {

        CmdAskToDeploy();

    }


    [Command]
    void CmdAskToDeploy()
    {

        // All three conditions must hold; clearing canDeploy straight away stops a second press
        // from deploying twice before the next countdown.
        if (canDeploy && spawnWeapon != string.Empty && CurrentShieldName != string.Empty)
        {
            canDeploy = false;
            RpcDeploy();
        }

    }



    [ClientRpc]
    public void RpcDeploy()
    {
        if (isLocalPlayer)
        {
            ShotLock.SetActive(false);
            LMGLock.SetActive(false);
            SMGLock.SetActive(false);
            LifeLock.SetActive(false);
            ReflectorLock.SetActive(false);
            SpeedLock.SetActive(false);
            KnockLock.SetActive(false);
            CaptureLock.SetActive(false);
            AbsorbLock.SetActive(false);
            PlaceLock.SetActive(false);
            CloneLock.SetActive(false);


            KarlCam.enabled = true; 	

            // goes up and down - Keep here
            FPCam.transform.localRotation = Quaternion.identity;
            GetComponent<NickController>().verticalRotation = 0f;


            GetComponent<PlayerStats>().Spawn();

            WeaponSelectCanvas.SetActive(false);


            GetComponent<CursorLock>().lockCursor();
            GetComponent<NickController>().canControl = true;
            inputManager.ControlInput(true,true,true,true,true);

            ShieldNameUI.text = GetComponent<PlayerStats>().trueName;
            mainCam.SetActive(false);

            FPCam.enabled = true;

            weaponSelectOpen = false;

            PlayerHud.alpha = 1.0f;
            timer = 0.0f;
            CmdHasDeployed();


            // Uses the spawn rotation from PlayerStats, read after Spawn() has run.
            gameObject.transform.rotation = GetComponent<PlayerStats>().spawnRot;
            playerCam.transform.localRotation = GetComponent<PlayerStats>().spawnRot;

            DisableTooltips();
        }
    }

    /// <summary>
    /// Server-side; sends the current weapon and shield to every client so their copies of this
    /// player show the right models.
    /// </summary>
    public void newPlayer()
    {
        RpcWeaponUpdate(CurrentWeapon);

        RpcShieldSelected(CurrentShieldName, CurrentShieldType, CurrentShieldClass);

    }

    /// <summary>
    /// Lets a client ask the server to resend this player's committed weapon.
    /// </summary>
    [Command]
    public void CmdUpdateWeapon()
    {
        RpcWeaponSelected(CurrentWeapon);
    }

    [Command]
    public void CmdUpdateShield()
    {

        RpcShieldSelected(CurrentShieldName, CurrentShieldType, CurrentShieldClass);
    }

    [Command]
    public void CmdHasDeployed()
    {

        if (spawnWeapon == "pistol")
        {
            CurrentWeapon = "pistol";
            RpcWeaponSelected("pistol");
        }
        else if (spawnWeapon == "shotgun")
        {
            CurrentWeapon = "shotgun";
            RpcWeaponSelected("shotgun");
        }
        else if (spawnWeapon == "lmg")
        {
            CurrentWeapon = "lmg";
            RpcWeaponSelected("lmg");
        }
        else if (spawnWeapon == "smg")
        {
            CurrentWeapon = "smg";
            RpcWeaponSelected("smg");
        }else {
            CurrentWeapon = string.Empty;
            RpcWeaponSelected(string.Empty);
        }



        // A placeholder shield is swapped for the place shield here; choosing life raises shield
        // health to 200 for this life.
        if(CurrentShieldName == "dummy"){ShieldSelect("shield3", "place", "defensive");}
        if(CurrentShieldName == "life"){
            GetComponent<PlayerStats>().maxShieldHealth = 200;
            GetComponent<PlayerStats>().currentShieldHealth = 200;
        }

        RpcShieldAlive();

        //Janky workaround
        string shieldPostName = CurrentShieldName;

        if (CurrentShieldName == "slow"){shieldPostName = "slower";}
        if (CurrentShieldName == "place"){GetComponent<PlayerStats>().trueName = "Placeable";}
        GetComponent<PlayerStats>().SpawnImmune();

        WWWForm formShield = new WWWForm();
        formShield.AddField("shieldPost", shieldPostName);
        // Requests are created and not awaited, so the server carries on whether or not they
        // succeed.
        WWW shieldWWW = new WWW(ShieldDataURL, formShield);

        WWWForm formGun = new WWWForm();
        formGun.AddField("gunPost", CurrentWeapon);
        WWW gunWWW = new WWW(GunDataURL,formGun);

        // Looks up the game manager by object name each deploy; the call fails if no object with
        // that name exists.
        GameObject.Find("_GameManager").GetComponent<GameManager>().NameTagUpdate();
    }

    [ClientRpc]
    public void RpcShieldAlive()
    {
        ShieldHand.sAlive();
    }

    [Command]
    public void CmdWeaponSelected(string wName)
    {
        // Server-side check; an unknown name needs int.MaxValue, which no tier reaches, so it is
        // ignored.
        if (GunUnlocks >= RequiredGunUnlocks(wName))
        {
            spawnWeapon = wName;
        }
    }

    private int RequiredGunUnlocks(string wName)
    {
        switch (wName)
        {
            case "pistol": return 1;
            case "shotgun": return 2;
            case "lmg": return 3;
            case "smg": return 4;
            default: return int.MaxValue;
        }
    }

    [Command]
    public void CmdShieldSelected(string sType, string sName, string sClass)
    {
        if (IsShieldUnlocked(sType, sName, sClass))
        {
            ShieldSelect(sType, sName, sClass);
        }
    }

    /// <summary>
    /// Table of each shield's fixed type, class and required tier; the client's triple must match
    /// all of them, so a client cannot pair a shield name with a different holder or colour class.
    /// Unknown names return false.
    /// </summary>
    private bool IsShieldUnlocked(string sType, string sName, string sClass)
    {
        string type;
        string cls;
        int required;
        switch (sName)
        {
            case "slower": type = "shield1"; cls = "utility"; required = 1; break;
            case "life": type = "shield2"; cls = "defensive"; required = 2; break;
            case "reflect": type = "shield1"; cls = "offensive"; required = 3; break;
            case "speed": type = "shield1"; cls = "utility"; required = 4; break;
            case "knock": type = "shield3"; cls = "offensive"; required = 5; break;
            case "capture": type = "shield2"; cls = "defensive"; required = 6; break;
            case "absorb": type = "shield3"; cls = "offensive"; required = 7; break;
            case "place": type = "shield3"; cls = "defensive"; required = 8; break;
            case "clone": type = "shield2"; cls = "utility"; required = 9; break;
            default: return false;
        }
        return sType == type && sClass == cls && ShieldUnlocks >= required;
    }

    /// <summary>
    /// On a client this does nothing, as ServerCallback skips it. The RPC is sent before the
    /// SyncVars change, so it carries the arguments and not the old fields.
    /// </summary>
    [ServerCallback]
    private void ShieldSelect(string sType, string sName, string sClass)
    {
        RpcShieldSelected(sName, sType, sClass);
        CurrentShieldType = sType;
        CurrentShieldName = sName;
        CurrentShieldClass = sClass;
        ShieldHand.shieldSelect(sType, sName);
    }


    [ClientRpc]
    public void RpcWeaponSelected(string wName)
    {
        

        // The owner sees first-person models and gets the matching gun script; the previous script
        // is not disabled here, as EnableWS has already done that.
        if (isLocalPlayer)
        {
            Debug.Log("RPCWeaponSelected: " + wName);

            foreach (GameObject fpWeapon in FPWeapons)
            {
                if (fpWeapon.name == wName)
                {
                    fpWeapon.SetActive(true);


                }
                else
                {
                    fpWeapon.SetActive(false);
                    Debug.Log("Gun Dis: "+ fpWeapon.name);
                }
            }

            if (wName == "pistol")
            {

                GunScriptIndex = 1;
                GunScripts[GunScriptIndex].enabled = true;
            }
            else if (wName == "shotgun")
            {

                GunScriptIndex = 2;
                GunScripts[GunScriptIndex].enabled = true;
            }
            else if (wName == "lmg")
            {

                GunScriptIndex = 3;
                GunScripts[GunScriptIndex].enabled = true;
            }
            else if (wName == "smg")
            {

                GunScriptIndex = 4;
                GunScripts[GunScriptIndex].enabled = true;
            }else{
                GunScriptIndex = 0;
                GunScripts[GunScriptIndex].enabled = true;
            }



        }
        else
        {

            // Other clients show the third-person model with the same name and hide the rest; an
            // empty name hides them all.
            foreach (GameObject opWeapon in OPWeapons)
            {
                if (opWeapon.name == wName)
                {
                    opWeapon.SetActive(true);
                    
                }
                else
                {
                    if(opWeapon.activeInHierarchy){opWeapon.SetActive(false);}

                }
            }

        }

    }


    [ClientRpc]
    public void RpcWeaponUpdate(string wName)
    {
        if (!isLocalPlayer)
        {
            foreach (GameObject opWeapon in OPWeapons)
            {
                if (opWeapon.name == wName)
                {
                    opWeapon.SetActive(true);
                }
                else
                {
                    if(opWeapon.activeInHierarchy){opWeapon.SetActive(false);}
                }
            }
        }
    }

    [ClientRpc]
    public void RpcShieldSelected(string sName, string sType, string sClass)
    {
        foreach (GameObject shield in Shields)
        {
            if (shield.name == sType)
            {
                shield.SetActive(true);
                shield.transform.GetChild(0).gameObject.name = sName;

                ShieldHand.changeShield(sType);


                if (sClass == "utility")
                {

                    for (int p = 0; p < utilityShields.Length; p++)
                    {


                        if (utilityShields[p] == sName)
                        {
                            shield.transform.GetChild(1).GetComponent<MeshRenderer>().material = Colors[p];

                        }
                    }

                    shield.transform.GetChild(2).GetComponent<MeshRenderer>().material = Colors[1];

                }

                if (sClass == "offensive")
                {
                    for (int p = 0; p < offensiveShields.Length; p++)
                    {
                        if (offensiveShields[p] == sName)
                        {
                            shield.transform.GetChild(1).GetComponent<MeshRenderer>().material = Colors[p];


                        }
                    }

                    shield.transform.GetChild(2).GetComponent<MeshRenderer>().material = Colors[0];

                }





                if (sClass == "defensive")
                {
                    for (int p = 0; p < defensiveShields.Length; p++)
                    {
                        if (defensiveShields[p] == sName)
                        {
                            shield.transform.GetChild(1).GetComponent<MeshRenderer>().material = Colors[p];

                        }
                    }

                    shield.transform.GetChild(2).GetComponent<MeshRenderer>().material = Colors[3];

                }

                // The placeholder shield uses Colors[3] on both parts, and the owner also asks
                // ShieldHand to move the shield to the front.
                if (sClass == "dummy")
                {
                    shield.transform.GetChild(1).GetComponent<MeshRenderer>().material = Colors[3];
                    shield.transform.GetChild(2).GetComponent<MeshRenderer>().material = Colors[3];

                    if (isLocalPlayer)
                    {
                        ShieldHand.CmdShieldFront();
                    }
                }




            }
            else
            {
                if(shield.activeInHierarchy){shield.SetActive(false);}
            }
        }
    }

    //Timer for death
    [ServerCallback]
	public void StartDeployTimer()
	{
        timerServer = 5.0f;
		RpcStartTimer(5.0f);
        
	}

    [ClientRpc]
	void RpcStartTimer(float t)
	{
		// Resets the owner's countdown display and hides the deploy button until the server sets
		// canDeploy again.
		if (isLocalPlayer) {
			timer = t;
			timerText.enabled = true;
			DeployButton.SetActive (false);
		}
	}

	/// <summary>
	/// SyncVar hook; stores the value itself, as hooks require, but only on the owner, and only
	/// shows the button, since RpcStartTimer is what hides it.
	/// </summary>
	public void showDeployButton(bool deployable)
	{
        if (isLocalPlayer)
        {
            canDeploy = deployable; 
        }
        if (isLocalPlayer && deployable == true)
		{
			DeployButton.SetActive (true);
		}
            
        
	}




	/// <summary>
	/// Called at the end of RpcDeploy, so tooltips do not carry over from the menu into play.
	/// </summary>
	private void DisableTooltips()
	{
		foreach (GameObject tip in Tooltips) {
			tip.SetActive (false);
		}
	}
}
