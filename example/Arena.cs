// The Unity player's part (the host): the KombatKarl scene (the arena) and its prefabs (Player, Spectator,
// dropped flags, placeable shields, clones, shield pickup), as the scene and prefab files would hold them.
// Ground tops are at y = 0; art nobody names is left out or a blank placeholder.
using UnityEngine;
using UnityEngine.UI;
using static KombatKarlHost.Build;

namespace KombatKarlHost
{
    static class Arena
    {
        /// <summary>
        /// Builds the arena in one pass and wires its objects into GameManager, Score, the chat UI
        /// and NetworkMan. Host.Loaded calls this inside Engine.Build and then calls StartupServer
        /// on the returned NetworkMan, so the server starts only after every reference here is set.
        /// </summary>
        public static NetworkMan KombatKarl()
        {
            // A centre at y -0.5 with height 1 puts the top at y 0. The 100 by 160 size spans x
            // -50..50 and z -80..80, and the other positions here lie within that area, except Die
            // and the bridges, which lie past it.
            Solid("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 160), Ground);
            // Spans x 50..70 and sits about ten units below the ground top, just past the ground's
            // +x edge, under where both bridges reach out.
            Solid("Die", new Vector3(60, -10, 0), new Vector3(20, 1, 160));
            // A height of 0.1 centred at 0.05 rests the pad on the ground top. The red base, red
            // flag and PurpleSpawn all sit at x -40; the blue ones and GreenSpawn sit at x 40.
            Solid("RedBase", new Vector3(-40, 0.05f, 0), new Vector3(8, 0.1f, 8), 0, "redbase");
            Solid("BlueBase", new Vector3(40, 0.05f, 0), new Vector3(8, 0.1f, 8), 0, "bluebase");
            GameObject purpleSpawn = Obj("PurpleSpawn").At(-40, 1.1f, 0);
            // A yaw of 90 turns the spawn's forward from +z to +x, so from x -40 it faces the
            // middle of the map; GreenSpawn's -90 mirrors this from x 40.
            purpleSpawn.transform.eulerAngles = new Vector3(0, 90, 0);
            GameObject greenSpawn = Obj("GreenSpawn").At(40, 1.1f, 0);
            greenSpawn.transform.eulerAngles = new Vector3(0, -90, 0);
            Solid("PurpleBridgeButton", new Vector3(-20, 2, -30), Vector3.one);
            Solid("GreenBridgeButton", new Vector3(20, 2, 30), Vector3.one);
            Bridge("PurpleBridge", -20);
            Bridge("GreenBridge", 20);
            // On IgnoreRaycast, which Host.Start sets to pass through the LocalWeapon, HitBox,
            // ShieldLayer and LocalHitBox layers. Its box is built with true, like the door
            // trigger and the pickup.
            Obj("JumpPad", null, true, "jumpPad", IgnoreRaycast).At(0, 0.5f, -40).Box(new Vector3(3, 1, 3), true);
            GameObject door = Obj("Door1").At(0, 1.5f, 40);
            door.Add<Animator>();
            GameObject doorTrigger = Obj("DoorTrigger1", null, true, null, IgnoreRaycast).At(0, 1, 40);
            doorTrigger.Box(new Vector3(4, 3, 4), true);
            // The trigger shares Door1's x and z, and doorNumber.door is the link from the trigger
            // to that door and its Animator.
            doorTrigger.Add<doorNumber>().door = door;

            GameObject hud = Obj("HUD");
            Score score = Obj("Score").Add<Score>();
            score.purpleScoreText = Txt("PurpleScore", hud, "0");
            score.greenScoreText = Txt("GreenScore", hud, "0");
            Image[] icons = new Image[6];
            string[] iconNames = { "BasePurpleFlag", "BaseGreenFlag", "PlayerPurpleFlag", "PlayerGreenFlag", "GroundPurpleFlag", "GroundGreenFlag" };
            // The icons follow iconNames' order, which Flag relies on: indices 0-1 are base icons,
            // 2-3 player icons and 4-5 ground icons, purple before green in each pair.
            for (int i = 0; i < 6; i++) icons[i] = Img(iconNames[i], hud, false);
            // The flag named Red is the purple one (isPurple true, x -40) and goes to GameManager
            // and NetworkMan as the purple flag; Blue is the green one at x 40. Both managers get
            // the same Score and the same six icons.
            FlagManager red = Flag("Red Flag", -40, true, "redflag", score, icons);
            FlagManager blue = Flag("Blue Flag", 40, false, "blueflag", score, icons);
            Obj("FpsText", hud).Add<Options>().FpsText = Txt("Fps", hud);

            GameManager game = Obj("_GameManager").Add<GameManager>();
            // Score and GameManager point at each other, so both links are set here before the
            // server starts.
            score.gameM = game;
            game.scoreScript = score;
            game.redSpawn = purpleSpawn;
            game.blueSpawn = greenSpawn;
            game.redBaseFlag = red.gameObject;
            game.blueBaseFlag = blue.gameObject;
            // Green pickups stand at x 35 near GreenSpawn and purple ones at x -35 near
            // PurpleSpawn, each pair at z -20 and z 20.
            game.GPickup1Transform = Obj("GPickup1").At(35, 1, -20).transform;
            game.GPickup2Transform = Obj("GPickup2").At(35, 1, 20).transform;
            game.PPickup1Transform = Obj("PPickup1").At(-35, 1, -20).transform;
            game.PPickup2Transform = Obj("PPickup2").At(-35, 1, 20).transform;
            game.pickupGO = Engine.ToPrefab(Pickup());
            game.countDownText = Txt("CountDown", hud);
            // Two scoreboard slots per team, all children of the ScoreboardCanvas object, which is
            // built with false.
            game.ScoreboardCanvas = Obj("ScoreboardCanvas", hud, false);
            game.PurpleSlot1 = Txt("PurpleSlot1", game.ScoreboardCanvas);
            game.PurpleSlot2 = Txt("PurpleSlot2", game.ScoreboardCanvas);
            game.GreenSlot1 = Txt("GreenSlot1", game.ScoreboardCanvas);
            game.GreenSlot2 = Txt("GreenSlot2", game.ScoreboardCanvas);

            GameObject chat = Obj("ChatCanvas");
            ChatInterface chatUI = chat.Add<ChatInterface>();
            GameObject log = Obj("ChatLog", chat);
            chatUI.chatText = Txt("ChatText", log);
            chatUI.canvasGroup = log.Add<CanvasGroup>();
            chatUI.scroller = Obj("Scrollbar", chat).Add<Scrollbar>();
            chatUI.chatMessage = Field("ChatInput", chat);
            chatUI.iFCanvasGroup = chatUI.chatMessage.gameObject.Add<CanvasGroup>();
            chatUI.fadeDuration = 1;
            chatUI.chatVisibleLength = 5;

            Camera clientCam = Cam("Main Camera", null, true, "MainCamera", true);
            // Both cameras carry the MainCamera tag and an AudioListener. Turning off the server
            // camera's listener leaves only the client camera's listener enabled of the two.
            Cam("Server Camera", null, true, "MainCamera", true).GetComponent<AudioListener>().enabled = false;

            NetworkMan net = Obj("_NetworkManager").Add<NetworkMan>();
            // Kept false so this manager belongs to the scene and is not carried over when another
            // scene loads.
            net.dontDestroyOnLoad = false;
            net.disconnectedText = Obj("DisconnectedText", hud, false);
            net.mainCam = clientCam.gameObject;
            net.PurpleFlagManager = red;
            net.GreenFlagManager = blue;
            // Engine.ToPrefab turns the objects built by Players.Player and Players.Spectator into
            // the two prefabs NetworkMan holds.
            net.playerPrefab = Engine.ToPrefab(Players.Player());
            net.SpecPrefab = Engine.ToPrefab(Players.Spectator());
            return net;
        }

        /// <summary>
        /// Roots one bridge at the ground's +x edge (x 50). The middle piece spans world x 50..70
        /// (local centre 10, width 20) and the end piece spans x 69.5..70.5; both are 4 wide in z
        /// and topped at y 0 like the ground. An unmoved bridge therefore reaches out over Die.
        /// </summary>
        static void Bridge(string name, float z)
        {
            GameObject root = Obj(name).At(50, 0, z);
            BridgeMover mover = root.Add<BridgeMover>();
            mover.MiddlePieces = Obj("MiddlePieces", root);
            Solid("Ground", new Vector3(10, -0.5f, 0), new Vector3(20, 1, 4), Ground, null, mover.MiddlePieces);
            mover.EndPieces = Obj("EndPieces", root);
            Solid("Ground", new Vector3(20, -0.5f, 0), new Vector3(1, 1, 4), Ground, null, mover.EndPieces);
            mover.EndCap = Obj("EndCap", root, false);
            mover.buttonSource = root.Add<AudioSource>();
            mover.scaleIntensity = 0.5f;
            mover.moveIntensity = 9;
            mover.endMoveIntensity = 17.5f;
        }

        /// <summary>
        /// Roots the flag at (x, 0, 10) with a 1x2x1 base, tagged with tag, standing from y 0 to 2.
        /// Every call maps icons by the same fixed indices, so both FlagManagers hold the same six
        /// Image objects.
        /// </summary>
        static FlagManager Flag(string name, float x, bool purple, string tag, Score score, Image[] icons)
        {
            GameObject root = Obj(name).At(x, 0, 10);
            FlagManager flag = root.Add<FlagManager>();
            flag.isPurple = purple;
            flag.scoreScript = score;
            flag.baseFlag = Solid(name + " Base", new Vector3(0, 1, 0), new Vector3(1, 2, 1), 0, tag, root);
            flag.BasePurpleFlag = icons[0];
            flag.BaseGreenFlag = icons[1];
            flag.PlayerPurpleFlag = icons[2];
            flag.PlayerGreenFlag = icons[3];
            flag.GroundPurpleFlag = icons[4];
            flag.GroundGreenFlag = icons[5];
            return flag;
        }

        static GameObject Pickup()
        {
            GameObject root = Obj("Pickup", null, true, null, IgnoreRaycast);
            root.Box(new Vector3(3, 3, 3), true);
            // The root carries the 3x3x3 box on IgnoreRaycast, while the spinning Model is on
            // PickupLayer, which Host.Start makes PlayerLayer ignore, so a player only meets the
            // root's box.
            Obj("Model", root, true, null, PickupLayer).Add<Rotate>();
            return root;
        }
    }
}
