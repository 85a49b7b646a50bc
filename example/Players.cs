// The Unity player's part (the host): the game's Player and Spectator prefabs and what they spawn (dropped
// flags, placeable shields, clones), as the prefab files would hold them.
using UnityEngine;
using UnityEngine.UI;
using static KombatKarlHost.Build;

namespace KombatKarlHost
{
    static class Players
    {
        public static GameObject Player()
        {
            // Builds the root on PlayerLayer with every gameplay component, then wires the
            // components to each other and to the children. Host.Start makes PlayerLayer ignore
            // HitBox, ShieldLayer, PickupLayer, LocalWeapon and LocalHitBox, so the root's
            // CharacterController does not collide with this player's own hit box and shields
            // built below.
            GameObject root = Obj("Player", null, true, null, PlayerLayer);
            NickController nick = root.Add<NickController>();
            PlayerSetup setup = root.Add<PlayerSetup>();
            // Fetched, not added. stats is used throughout below, so a component added above must
            // already have put a PlayerStats on root; the same holds for the CharacterController
            // read further down.
            PlayerStats stats = root.GetComponent<PlayerStats>();
            PlayerFlag flag = root.Add<PlayerFlag>();
            SheildHandaler shield = root.Add<SheildHandaler>();
            WeaponSelect select = root.Add<WeaponSelect>();
            InputManager input = root.Add<InputManager>();
            Pistol_Shoot pistol = root.Add<Pistol_Shoot>();
            Shotgun_Shoot shotgun = root.Add<Shotgun_Shoot>();
            LMG_Shoot lmg = root.Add<LMG_Shoot>();
            SMG_Shoot smg = root.Add<SMG_Shoot>();
            LaserMan laserMan = root.Add<LaserMan>();
            DevConsole console = root.Add<DevConsole>();
            root.Add<Chat>().devCons = console;
            root.Add<doors>();
            SkinColorChanger skin = root.Add<SkinColorChanger>();
            root.Add<SyncRot>();
            root.Add<CursorLock>();
            root.Add<PlayerOutOfBounds>();
            root.Add<VersionChecker>();
            PlayerOptions options = root.Add<PlayerOptions>();
            FootstepsSync steps = root.Add<FootstepsSync>();
            AudioSource sound = root.Add<AudioSource>();
            steps.aS = sound;
            // Eight footstep clips and a separate bounce clip, all played through the one
            // AudioSource that the guns and LaserMan also get as aS.
            steps.footsteps = Clips("step", 8);
            steps.bouncePad = Clip("bounce");
            CharacterController cc = root.GetComponent<CharacterController>();

            // The first-person camera sits at eye height 0.7 with a field of view of 85 and its
            // listener off. KarlCam is its child, and both are in the componentsToDisable list at
            // the end.
            Camera fpCam = Cam("PlayerCam", root, false, "MainCamera", true);
            fpCam.transform.localPosition = new Vector3(0, 0.7f, 0);
            fpCam.fieldOfView = 85;
            fpCam.GetComponent<AudioListener>().enabled = false;
            Camera karlCam = Cam("KarlCam", fpCam.gameObject, false, null);
            Cam("SpecCam", root, false, null).gameObject.At(0, 0.7f, 0).Add<SpecCam>();
            GameObject body = Obj("Body", root);
            Animator anim = body.Add<Animator>();
            skin.bodyRenderers = new[] { body.Add<MeshRenderer>() };
            // The player's hit box on the HitBox layer, 0.9x1.9x0.9, the same size as a clone's
            // CloneBody.
            GameObject hitBox = Obj("BlueCarl", body, true, null, HitBox);
            hitBox.Box(new Vector3(0.9f, 1.9f, 0.9f));
            GameObject opWeapons = Obj("OPWeapons", body);
            GameObject nameTag = Obj("NameTag", root).At(0, 1.5f, 0);
            setup.NameTag = nameTag.Add<TextMesh>();
            nameTag.Add<NameLook>();
            // Carry flags exist twice: on the body, seen from outside, and under the camera for
            // first person. All four are built with false.
            flag.RedCarryFlag = Obj("RedCarryFlag", body, false);
            flag.BlueCarryFlag = Obj("BlueCarryFlag", body, false);
            flag.RedCarryFlagFP = Obj("RedCarryFlagFP", fpCam.gameObject, false);
            flag.BlueCarryFlagFP = Obj("BlueCarryFlagFP", fpCam.gameObject, false);
            // PlayerFlag gets one dropped-flag prefab per colour; DroppedFlag tags them
            // reddroppedflag and bluedroppedflag.
            flag.RedDroppedFlag = Engine.ToPrefab(DroppedFlag("Red Flag", true));
            flag.BlueDroppedFlag = Engine.ToPrefab(DroppedFlag("Blue Flag", false));
            flag.shieldHand = shield;
            LineRenderer laser = Obj("Laser", root).Add<LineRenderer>();
            laser.enabled = false;

            // The canvas of the local player: HUD, weapon select, team select, options.
            GameObject canvas = Obj("PlayerCanvas", root);
            GameObject hud = Obj("PlayerHud", canvas);
            CanvasGroup hudGroup = hud.Add<CanvasGroup>();
            // The HUD object is active but fully transparent. PlayerStats and WeaponSelect share
            // this one CanvasGroup as PlayerHud.
            hudGroup.alpha = 0;
            stats.healthSlider = Sld("HealthSlider", hud, 0, 1, 1, null);
            stats.healthText = Txt("HealthText", hud);
            stats.shieldSlider = Sld("ShieldSlider", hud, 0, 1, 1, null);
            stats.shieldText = Txt("ShieldText", hud);
            Slider ammoSlider = Sld("AmmoSlider", hud, 0, 1, 1, null);
            Text ammoText = Txt("AmmoText", hud);
            shield.ChargeUI = Obj("ChargeUI", hud, false);
            // PlayerStats and SheildHandaler write to the same charge text, which lives inside
            // ChargeUI.
            stats.chargeText = shield.chargeText = Txt("ChargeText", shield.ChargeUI);
            select.ShieldNameUI = Txt("ShieldName", hud);
            stats.KillText = Txt("KillText", hud, "Kill", false);
            stats.AssistText = Txt("AssistText", hud, "Assist", false);
            stats.DamagedInd = Obj("DamagedInd", hud, false);
            GameObject crosshair = Obj("Crosshair", hud, false);
            GameObject hitInd = Obj("HitInd", hud, false);
            GameObject shieldHit = Obj("ShieldHitInd", hud, false);
            // Set takes the member's name as a string, so renaming announceText on PlayerFlag, or
            // any other name passed to Set in this file, is not caught at compile time.
            Set(flag, "announceText", Txt("AnnounceText", hud));
            stats.PlayerHud = select.PlayerHud = hudGroup;

            GameObject ws = select.WeaponSelectCanvas = Obj("WeaponSelectCanvas", canvas, false);
            // Each weapon and shield button also gets an Image, and WeaponSelect keeps that Image
            // rather than the Button. DeployButton is kept as its GameObject and switched off.
            select.PistolButton = Btn("PistolButton", ws, select, "SelectPistol").gameObject.Add<Image>();
            select.ShotgunButton = Btn("ShotgunButton", ws, select, "SelectShotgun").gameObject.Add<Image>();
            select.LMGButton = Btn("LMGButton", ws, select, "SelectLmg").gameObject.Add<Image>();
            select.SMGButton = Btn("SMGButton", ws, select, "SelectSmg").gameObject.Add<Image>();
            select.SlowButton = Btn("SlowButton", ws, select, "SelectShieldSlow").gameObject.Add<Image>();
            select.LifeButton = Btn("LifeButton", ws, select, "SelectShieldLife").gameObject.Add<Image>();
            select.ReflectButton = Btn("ReflectButton", ws, select, "SelectShieldReflect").gameObject.Add<Image>();
            select.SpeedButton = Btn("SpeedButton", ws, select, "SelectShieldSpeed").gameObject.Add<Image>();
            select.KnockButton = Btn("KnockButton", ws, select, "SelectShieldKnockback").gameObject.Add<Image>();
            select.CaptureButton = Btn("CaptureButton", ws, select, "SelectShieldCapture").gameObject.Add<Image>();
            select.AbsorbButton = Btn("AbsorbButton", ws, select, "SelectShieldAbsorb").gameObject.Add<Image>();
            select.PlaceButton = Btn("PlaceButton", ws, select, "SelectShieldPlace").gameObject.Add<Image>();
            select.CloneButton = Btn("CloneButton", ws, select, "SelectShieldClone").gameObject.Add<Image>();
            select.DeployButton = Btn("DeployButton", ws, select, "DeployButtonPress").gameObject;
            select.DeployButton.SetActive(false);
            select.timerText = Txt("DeployTimer", ws);
            select.ShotLock = Obj("ShotLock", ws, false);
            select.LMGLock = Obj("LMGLock", ws, false);
            select.SMGLock = Obj("SMGLock", ws, false);
            select.LifeLock = Obj("LifeLock", ws, false);
            select.ReflectorLock = Obj("ReflectorLock", ws, false);
            select.SpeedLock = Obj("SpeedLock", ws, false);
            select.KnockLock = Obj("KnockLock", ws, false);
            select.CaptureLock = Obj("CaptureLock", ws, false);
            select.AbsorbLock = Obj("AbsorbLock", ws, false);
            select.PlaceLock = Obj("PlaceLock", ws, false);
            select.CloneLock = Obj("CloneLock", ws, false);
            select.ShieldButtons = new GameObject[9];
            // Nine shield tiers match the nine shield buttons above and the nine names in the
            // three shield lists below; the four gun tiers match the four guns.
            for (int i = 0; i < 9; i++) select.ShieldButtons[i] = Img("ShieldTier" + (i + 1), ws).gameObject;
            select.GunButtons = new GameObject[4];
            for (int i = 0; i < 4; i++) select.GunButtons[i] = Img("GunTier" + (i + 1), ws).gameObject;
            select.Tooltips = new[] { Obj("Tooltip", ws) };

            stats.teamSelectCanvas = Obj("TeamSelectCanvas", canvas, false);
            setup.purpleTeam = Btn("PurpleTeam", stats.teamSelectCanvas, setup, "PurpleTeam");
            setup.greenTeam = Btn("GreenTeam", stats.teamSelectCanvas, setup, "GreenTeam");
            Btn("SpectateTeam", stats.teamSelectCanvas, setup, "Spectate");
            stats.purplePlayerCount = Txt("PurplePlayerCount", stats.teamSelectCanvas);
            stats.greenPlayerCount = Txt("GreenPlayerCount", stats.teamSelectCanvas);
            // Unlike most panels here, both covers are built active inside the team select canvas.
            setup.purpleCover = Obj("PurpleCover", stats.teamSelectCanvas);
            setup.greenCover = Obj("GreenCover", stats.teamSelectCanvas);

            GameObject menu = input.OptionsMenu = Obj("OptionsMenu", canvas, false);
            options.nickController = nick;
            // Sensitivity here starts at 5 with SensText "5", unlike the 2 used by the main menu
            // and the spectator; volume starts at 1 with VolumeText "1".
            options.mouseSlider = Sld("MouseSlider", menu, 0.1f, 10f, 5f, options, "MouseSensitivity", "SetSensText");
            options.volumeSlider = Sld("VolumeSlider", menu, 0f, 1f, 1f, options, "VolumeLevel", "SetVolumeText");
            options.sensText = Txt("SensText", menu, "5");
            options.volumeText = Txt("VolumeText", menu, "1");
            Btn("Defaults", menu, options, "Defaults");
            // MainMenu, Quit and Resume call InputManager, while Defaults calls PlayerOptions.
            Btn("MainMenu", menu, input, "MainMenu");
            Btn("Quit", menu, input, "QuitTheGame");
            Btn("Resume", menu, input, "MenuAway");

            // Guns: a first-person model under the camera, a third-person one on the body.
            GameObject[] fp = new GameObject[4], op = new GameObject[4];
            Transform[] fpMuzzle = new Transform[4], opMuzzle = new Transform[4];
            // The index order pistol, shotgun, lmg, smg holds for fp, op, both muzzle arrays,
            // gunScripts and LaserMan's origins, so reordering one array breaks the pairing with
            // the others.
            string[] guns = { "pistol", "shotgun", "lmg", "smg" };
            for (int i = 0; i < 4; i++)
            {
                fp[i] = Obj(guns[i], fpCam.gameObject, false);
                // Each muzzle sits half a unit in front of its gun model. First-person muzzles
                // feed the gun scripts' laserOrigin, and third-person ones feed LaserMan.
                fpMuzzle[i] = Obj("Muzzle", fp[i]).At(0, 0, 0.5f).transform;
                op[i] = Obj(guns[i], opWeapons, false);
                opMuzzle[i] = Obj("Muzzle", op[i]).At(0, 0, 0.5f).transform;
            }
            select.FPWeapons = fp;
            select.OPWeapons = op;
            Animator gunAnim = fpCam.gameObject.Add<Animator>();
            AudioSource reloadSound = fpCam.gameObject.Add<AudioSource>();

            Behaviour[] gunScripts = { pistol, shotgun, lmg, smg };
            // Entries alternate name and value: the loop below reads even indices as member names
            // and the next element as the value, so entries must stay in pairs. All 15 pairs go to
            // every gun script.
            object[] shared = { "crosshair", crosshair, "hitInd", hitInd, "ShieldHit", shieldHit, "playerCam", fpCam.transform,
                "nickController", nick, "shootAnim", gunAnim, "mask", GunMask, "laser", laser, "laserMan", laserMan, "ShieldHand", shield,
                "ammoSlider", ammoSlider, "ammoText", ammoText, "aS", sound, "aSReload", reloadSound, "reload", Clip("reload") };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < shared.Length; j += 2) Set(gunScripts[i], (string)shared[j], shared[j + 1]);
                Set(gunScripts[i], "gunModel", fp[i]);
                Set(gunScripts[i], "thirdGunModel", op[i]);
                Set(gunScripts[i], "laserOrigin", fpMuzzle[i]);
                // All four gun scripts start disabled after their shared and own members are set.
                gunScripts[i].enabled = false;
            }
            pistol.damage = 25; pistol.fireRate = 0.4f; pistol.burstFireRate = 0.1f; pistol.reloadTime = 1.5f; pistol.maxAmmo = 12;
            // In all four guns, the first argument to Each equals that gun's maxAmmo (12, 6, 50,
            // 30), so a change to maxAmmo goes together with a change there.
            pistol.recoilTime = 0.1f; pistol.vertRecoilEachShot = Each(12, 5); pistol.horizRecoilEachShot = Each(12, 1);
            pistol.shot = Clip("pistolShot");
            shotgun.damage = 10; shotgun.damagef = 5; shotgun.shootTimes = 6; shotgun.fireRate = 0.9f; shotgun.reloadTime = 2; shotgun.maxAmmo = 6;
            shotgun.recoilTime = 0.15f; shotgun.vertRecoilEachShot = Each(6, 10); shotgun.horizRecoilEachShot = Each(6, 2);
            shotgun.shot = Clip("shotgunShot");
            lmg.damage = 10; lmg.fireRate = 0.1f; lmg.reloadTime = 3; lmg.maxAmmo = 50;
            lmg.recoilTime = 0.05f; lmg.vertRecoilEachShot = Each(50, 2); lmg.horizRecoilEachShot = Each(50, 1);
            lmg.shots = Clips("lmgShot", 4);
            smg.damage = 6; smg.fireRate = 0.06f; smg.reloadTime = 1.5f; smg.maxAmmo = 30;
            smg.recoilTime = 0.05f; smg.vertRecoilEachShot = Each(30, 1); smg.horizRecoilEachShot = Each(30, 1);
            smg.shots = Clips("smgShot", 11);
            // Five entries, with the pistol at both index 0 and index 1, so the shotgun, LMG and
            // SMG sit one index higher here than in fp, op and gunScripts.
            select.GunScripts = new Behaviour[] { pistol, pistol, shotgun, lmg, smg };

            laserMan.laser = laser;
            // LaserMan uses the third-person muzzles and gets the same AudioSource and the same
            // shot clips the guns use.
            laserMan.laserOriginP = opMuzzle[0]; laserMan.laserOriginS = opMuzzle[1];
            laserMan.laserOriginLMG = opMuzzle[2]; laserMan.laserOriginSMG = opMuzzle[3];
            laserMan.aS = sound; laserMan.pistolShot = pistol.shot; laserMan.shotgunShot = shotgun.shot;
            laserMan.lmgShots = lmg.shots; laserMan.smgShots = smg.shots;

            // Shields: three holders, each with its hit box (renamed to the shield's name) and two colour parts.
            GameObject[] holders = new GameObject[3];
            GameObject[] hitBoxes = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three holders are built with false and placed at SheildHandaler's backV,
                // read from that component's field when this runs.
                holders[i] = Obj("shield" + (i + 1), root, false);
                holders[i].transform.localPosition = shield.backV;
                // Each holder's hit box sits one unit behind it on ShieldLayer, tagged shield and
                // sized 1.2x1.6x0.1. The same boxes are handed to SheildHandaler as
                // gosToWeaponLayer below.
                hitBoxes[i] = Obj("Hit", holders[i], true, "shield", ShieldLayer).At(0, 0, -1);
                hitBoxes[i].Box(new Vector3(1.2f, 1.6f, 0.1f));
                Obj("Ability", holders[i]).Add<MeshRenderer>();
                Obj("Class", holders[i]).Add<MeshRenderer>();
            }
            // Only the third holder gets a knock box: a 2x2x2 box two units back, on
            // IgnoreRaycast, with a KnockAbility that starts disabled.
            GameObject knockBox = Obj("KnockBox", holders[2], true, null, IgnoreRaycast).At(0, 0, -2);
            knockBox.Box(new Vector3(2, 2, 2), true);
            shield.knockHitBox = knockBox.Add<KnockAbility>();
            shield.knockHitBox.enabled = false;
            // SheildHandaler and WeaponSelect hold the same array, so both see the same three
            // holders.
            shield.shields = select.Shields = holders;
            shield.gosToWeaponLayer = hitBoxes;
            shield.cc = cc; shield.playerFlag = flag; shield.nickController = nick; shield.inputManager = input;
            shield.mask = GunMask; shield.laser = laser; shield.laserMan = laserMan; shield.hitInd = hitInd; shield.ShieldHit = shieldHit;
            Set(shield, "pistolScript", pistol); Set(shield, "shotgunScript", shotgun); Set(shield, "lmgScript", lmg);
            Set(shield, "smgScript", smg); Set(shield, "playerStats", stats); Set(shield, "WeaponSelectScript", select);
            // One placeable-shield prefab per team, P and G, each built by Placeable.
            shield.placeAbleP = Engine.ToPrefab(Placeable("PlaceableP"));
            shield.placeAbleG = Engine.ToPrefab(Placeable("PlaceableG"));

            select.FPCam = fpCam; select.KarlCam = karlCam; select.playerCam = fpCam.gameObject; select.devCons = console;
            select.ShieldHand = shield; select.inputManager = input;
            select.Colors = new[] { new Material { name = "Red" }, new Material { name = "Blue" }, new Material { name = "Yellow" }, new Material { name = "Green" } };
            // Three lists of three shield names, nine names in all.
            select.utilityShields = new[] { "slower", "speed", "clone" };
            select.offensiveShields = new[] { "reflect", "knock", "absorb" };
            select.defensiveShields = new[] { "life", "capture", "place" };

            stats.weaponSelect = select; stats.shieldHand = shield; stats.nickController = nick; stats.cc = cc;
            // PlayerStats.Graphics is the same array as SkinColorChanger's bodyRenderers, holding
            // the single body renderer.
            stats.Graphics = skin.bodyRenderers;
            // Lies within the arena ground's area near its -z end (the ground spans z -80..80),
            // one unit above the ground top.
            stats.fspawnPos = new Vector3(0, 1, -70);
            stats.fspawnRot = Quaternion.identity;
            // One clone prefab per team, both built by Clone and handed to PlayerStats.
            stats.clonePSpawnObj = Engine.ToPrefab(Clone("ClonePurple"));
            stats.cloneGSpawnObj = Engine.ToPrefab(Clone("CloneGreen"));

            input.nickController = nick; input.shieldHand = shield; input.weaponSelect = select;
            input.pistolShoot = pistol; input.shotgunShoot = shotgun; input.lmgShoot = lmg; input.smgShoot = smg;

            nick.playerCam = fpCam; nick.playerAnim = anim; nick.jumpForce = 8; nick.sprintMultiplier = 1.3f;
            nick.movementSpeedSave = 14; nick.jumpRayMaxDist = 0.3f;
            // Set by name like the gun members, alongside NickController's directly assigned
            // speed, jump and ray values.
            Set(nick, "jumpGravityMultiplier", 2f);
            Set(nick, "fallGravityMultiplier", 0.06f);

            setup.hitDetectionGO = hitBox;
            // The lists split the prefab into first-person parts (both cameras, the listener,
            // NickController, InputManager and the canvas) and parts seen from outside (the name
            // tag and third-person guns). PlayerSetup receives them under these names.
            Set(setup, "componentsToDisable", new Behaviour[] { fpCam, fpCam.GetComponent<AudioListener>(), karlCam, nick, input });
            Set(setup, "objectsToDisable", new[] { canvas });
            Set(setup, "selfComponentsToDisable", new[] { nameTag, opWeapons });
            return root;
        }

        /// <summary>
        /// Builds a lighter prefab on PlayerLayer. Unlike Player, it adds its own
        /// CharacterController, and SpecMan, SpecInput and SpecOptions all point at the one
        /// SpecController, which starts disabled.
        /// </summary>
        public static GameObject Spectator()
        {
            GameObject root = Obj("Spectator", null, true, null, PlayerLayer);
            CharacterController cc = root.Add<CharacterController>();
            SpecMan man = root.Add<SpecMan>();
            SpecController controller = root.Add<SpecController>();
            SpecInput input = root.Add<SpecInput>();
            SpecOptions options = root.Add<SpecOptions>();
            DevConsole console = root.Add<DevConsole>();
            root.Add<Chat>().devCons = console;
            root.Add<VersionChecker>();
            // The spectator camera is built with false at height 0.5, tagged MainCamera; SpecMan
            // keeps both the camera and its listener.
            Camera cam = Cam("SpecCamera", root, false, "MainCamera", true);
            cam.transform.localPosition = new Vector3(0, 0.5f, 0);
            man.specCam = controller.playerCam = cam;
            man.audioListener = cam.GetComponent<AudioListener>();
            man.specController = input.specController = options.specController = controller;
            man.specInput = input;
            controller.cc = cc;
            controller.movementSpeed = 10;
            controller.mouseSensitivity = 2;
            controller.sprintMultiplier = 2;
            controller.jumpForce = 5;
            controller.enabled = false;
            GameObject canvas = Obj("SpecCanvas", root);
            man.latencyText = Txt("LatencyText", canvas);
            GameObject menu = input.OptionsMenu = Obj("OptionsMenu", canvas, false);
            // Sensitivity starts at 2 with SensText "2", as in the main menu; the spectator has no
            // volume slider.
            options.mouseSlider = Sld("MouseSlider", menu, 0.1f, 10f, 2f, options, "MouseSensitivity", "SetSensText");
            options.sensText = Txt("SensText", menu, "2");
            Btn("Defaults", menu, options, "Defaults");
            Btn("MainMenu", menu, input, "MainMenu");
            Btn("Quit", menu, input, "QuitTheGame");
            Btn("Resume", menu, input, "MenuAway");
            return root;
        }

        static GameObject DroppedFlag(string name, bool red)
        {
            // Two colliders sit on one Rigidbody root. The small 0.3 box is centred 0.85 below the
            // root, so its bottom is 0.85 + 0.15 = 1 under it, and a flag resting on the ground
            // has its root at y 1. The 2x2x2 box is built with true, like the door and pickup
            // boxes, and spans 1 below to 1 above the root.
            GameObject root = Obj(name, null, true, red ? "reddroppedflag" : "bluedroppedflag", IgnoreRaycast);
            DroppedFlag flag = root.Add<DroppedFlag>();
            flag.RedFlag = red;
            flag.BlueFlag = !red;
            root.Add<Rigidbody>();
            root.Box(new Vector3(0.3f, 0.3f, 0.3f)).center = new Vector3(0, -0.85f, 0);
            root.Box(new Vector3(2, 2, 2), true);
            return root;
        }

        static GameObject Placeable(string name)
        {
            GameObject root = Obj(name);
            // 1 << Ground is a mask holding only the Ground layer, which Solid gives to the arena
            // floor and the bridge pieces.
            root.Add<DropPlace>().mask = 1 << Ground;
            // The wall is on ShieldLayer, tagged placedShield, with a 3x3x0.3 box and a
            // PlaceableShield component.
            GameObject wall = Obj("Wall", root, true, "placedShield", ShieldLayer);
            wall.Add<PlaceableShield>();
            wall.Box(new Vector3(3, 3, 0.3f));
            return root;
        }

        static GameObject Clone(string name)
        {
            // Mirrors the player's shapes. CloneBody on HitBox has the player hit box's
            // 0.9x1.9x0.9, and CloneShield has a shield hit box's 1.2x1.6x0.1 but sits 0.7 in
            // front rather than one unit behind. The name tag sits at 1.5, as on the Player.
            GameObject root = Obj(name, null, true, null, PlayerLayer);
            CloneMovement clone = root.Add<CloneMovement>();
            clone.cc = root.Add<CharacterController>();
            clone.fspeed = 10;
            clone.playerAnim = root.Add<Animator>();
            Obj("CloneBody", root, true, "clone", HitBox).Box(new Vector3(0.9f, 1.9f, 0.9f));
            Obj("CloneShield", root, true, "cloneS", ShieldLayer).At(0, 0, 0.7f).Box(new Vector3(1.2f, 1.6f, 0.1f));
            GameObject tag = Obj("NameTag", root).At(0, 1.5f, 0);
            clone.nameTag = tag.Add<TextMesh>();
            tag.Add<NameLook>();
            return root;
        }
    }
}
