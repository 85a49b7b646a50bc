/*
 * Runs the server side of a two-team flag match, where the fields named red and blue stand for the
 * purple and green teams. Most server actions walk playerGOs and call each player's own
 * components, which carry the change out to clients. Roster changes end in
 * UpdateTheScoreboardVars, which rebuilds the synced name, kill and death fields and pushes them
 * to every client through RpcDisplayScoreboardVars. Timed behaviour uses coroutines: pickups come
 * back 45 seconds after they are taken, a bridge is locked for 10 seconds after it moves, and
 * clients count down 30 seconds at round start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>Handles the server side of everything that doesn't have to do with the player</summary>

public class GameManager : NetworkBehaviour
{
    public GameObject redSpawn;                 //The spawn location of purple team
    public GameObject blueSpawn;                //The spawn location of green team
    public GameObject redBaseFlag;              //A reference to the base flag of the purple team. Used for reseting the flags.
    public GameObject blueBaseFlag;             //A reference to the base flag of the green team. Used for reseting the flags.
    public bool RedFlagOnGround;                // If the flag is on the ground.
    public bool BlueFlagOnGround;               // If the flag is on the ground.
    public Score scoreScript;

    //Bridges
    private bool PurpleBridgeOut = true;
    private bool GreenBridgeOut = true;
    /// <summary>
    /// A true Moving flag makes later PurpleBridge or GreenBridge calls do nothing until
    /// BridgeMovingTimer clears it 10 seconds later.
    /// </summary>
    private bool PurpleBridgeMoving;
    private bool GreenBridgeMoving;

    //Players in the game
    [SyncVar]
    public int purplePlayers;
    /// <summary>
    /// Both team counts are checked against 2 in PickTeam, shifted by TeamSwapNumbers and set to
    /// zero in StartRound.
    /// </summary>
    [SyncVar]
    public int greenPlayers;

    //Pickups
    private bool GPickup1;
    /// <summary>
    /// Each pickup bool is true while its object exists in the world, so PickupPickup gives a given
    /// spawn to at most one taker.
    /// </summary>
    private bool GPickup2;
    private bool PPickup1;
    private bool PPickup2;
    public Transform GPickup1Transform;
    public Transform GPickup2Transform;
    public Transform PPickup1Transform;
    public Transform PPickup2Transform;
    public GameObject pickupGO;
    /// <summary>
    /// These keep the spawned instances so PickupPickup can destroy the right one across the
    /// network.
    /// </summary>
    private GameObject pickupG1;
    private GameObject pickupG2;
    private GameObject pickupP1;
    private GameObject pickupP2;

    //Round Countdown stuff
    private bool countingDown;
    /// <summary>
    /// Update decreases countdownTime every frame and stores its truncated whole-second value here
    /// for display.
    /// </summary>
    private int countdown;
    private float countdownTime;
    public Text countDownText;

    //the Players host. server based.
    public List<GameObject> playerGOs = new List<GameObject>();

    //Scoreboard Variables
    [SyncVar]
    public string PurpleName01;
    [SyncVar]
    public string PurpleName02;
    [SyncVar]
    public string GreenName01;
    [SyncVar]
    public string GreenName02;

    /// <summary>
    /// Two slots per team match the two-player cap in PickTeam, and slots are filled in playerGOs
    /// order.
    /// </summary>
    [SyncVar]
    private int PurpleKills01;
    [SyncVar]
    private int PurpleKills02;
    [SyncVar]
    private int GreenKills01;
    [SyncVar]
    private int GreenKills02;
    [SyncVar]
    private int PurpleDeaths01;
    [SyncVar]
    private int PurpleDeaths02;
    [SyncVar]
    private int GreenDeaths01;
    [SyncVar]
    private int GreenDeaths02;

    // Scoreboard
    public GameObject ScoreboardCanvas;
    /// <summary>
    /// Each client writes these texts itself in RpcDisplayScoreboardVars.
    /// </summary>
    public Text PurpleSlot1;
    public Text PurpleSlot2;
    public Text GreenSlot1;
    public Text GreenSlot2;

    // Player activities
    private string ActivityURL = "http://activity.example/Activity.php";

    /// <summary>
    /// As a ServerCallback this runs only on the server, so the four pickups are spawned once, by
    /// the server, with IDs 1 to 4.
    /// </summary>
    [ServerCallback]
    void Start ()
    {
        SpawnPickup(1);
        SpawnPickup(2);
        SpawnPickup(3);
        SpawnPickup(4);

        Camera.main.gameObject.name = "ServerSceneCam";
    }

    /// <summary>
    /// countingDown is set only by roundCountdown, which starts from RpcRoundCountdown, so the
    /// label changes only on machines running that RPC.
    /// </summary>
    void Update()
    {
        if (countingDown)
        {
            // The compound assignment lowers the float and casts the result, and the cast
            // truncates toward zero, so 29.4 seconds left shows "29" and 0.7 shows "0".
            countdown = (int)(countdownTime -= Time.deltaTime);
            countDownText.text = countdown.ToString();
        }
    }
    //Sets the players GameObject name to their username and adds it to the list
    public static void RegisterPlayer(PlayerStats p, string pName)
    {
        // Renaming the transform is what lets GameObject.Find(playerName) in PickTeam and
        // RpcSpeedChanger locate this player; playerGOs is not changed here.
        p.transform.name = pName;
    }

    public void changeActivity(string usern, string activity, string cAct)
    {
        // The form is posted when the WWW object is built and its response is never read. Trim
        // removes '@' and '~' from both ends, so "@nick" becomes "nick".
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", usern.Trim('@','~'));
        form.AddField("actPost", activity);
        form.AddField("cActPost", cAct);
        WWW w = new WWW(ActivityURL, form);
    }

    [ServerCallback]
    public void PickTeam(string playerName, string team)
    {
        // The player is found by object name in the scene. A team other than "purple" or "green",
        // or a full team, sets no spawn, but colours and the scoreboard are still refreshed.
        GameObject obj = GameObject.Find(playerName);
        if (team == "purple"){                               
            if(purplePlayers < 2)
            obj.GetComponent<PlayerStats>().callSetSpawn(redSpawn.transform, "purple");
        }
        if (team == "green")
        {
            if (greenPlayers < 2)
            obj.GetComponent<PlayerStats>().callSetSpawn(blueSpawn.transform, "green");
        }
        // run color fix
        ColorForAll();

        // updates scoreboard on all clients
        UpdateTheScoreboardVars();
    }
    
    [ServerCallback]
    public void ColorForAll()
    {
        // A player whose flag has neither isRed nor isBlue set gets no colour RPC.
        foreach (GameObject obj in playerGOs)
        {
            PlayerFlag pf = obj.GetComponent<PlayerFlag>();
            if (pf.isRed)
                pf.CallRpcColor("purple");
            if (pf.isBlue)
                pf.CallRpcColor("green");
        }
    }

    [ServerCallback]
    public void kickPlayer(string playerName)
    {
        // Player objects are named with a leading '@', so "nick" is looked up as "@nick"; an
        // unknown name returns before any change.
        string nameAdd = "@" + playerName;
        GameObject obj = playerGOs.Find(p => p.name == nameAdd);
        if (obj == null) return; //no such player here
        
        NetworkIdentity nid = obj.GetComponent<NetworkIdentity>();
        nid.connectionToClient.Disconnect();
        UpdateTheScoreboardVars();
    }

    [ServerCallback]
    public void resetFlags(string flagColor)
    {
        // A team's flag is carried by the opposing team, so resetting "red" (purple) clears carry
        // state on isBlue players, and the reverse for "blue". Strings other than red, blue or
        // both change nothing.
        if (flagColor == "red")
        {
            redBaseFlag.GetComponent<FlagManager>().NetworkhasBaseFlag = true;
            foreach (GameObject player in playerGOs)
            {
                if (player.GetComponent<PlayerFlag>().isBlue)
                {
                    player.GetComponent<PlayerFlag>().NetworkhasCarryFlag = false;
                }
            }
        }
        if (flagColor == "blue")
        {
            blueBaseFlag.GetComponent<FlagManager>().NetworkhasBaseFlag = true;
            foreach (GameObject player in playerGOs)
            {
                if (player.GetComponent<PlayerFlag>().isRed)
                {
                    player.GetComponent<PlayerFlag>().NetworkhasCarryFlag = false;
                }
            }
        }
        if (flagColor == "both")
        {
            blueBaseFlag.GetComponent<FlagManager>().NetworkhasBaseFlag = true;
            redBaseFlag.GetComponent<FlagManager>().NetworkhasBaseFlag = true;
            foreach (GameObject player in playerGOs)
            {
                player.GetComponent<PlayerFlag>().NetworkhasCarryFlag = false;
            }
        }
    }

    [ServerCallback]
    public void resetScore(string team)
    {
        // Only "red", "blue" and "both" match; any other string leaves both scores unchanged.
        if (team == "red")
        {
            scoreScript.NetworkredScore = 0;
        }
        if (team == "blue")
        {
            scoreScript.NetworkblueScore = 0;
        }
        if (team == "both")
        {
            scoreScript.NetworkblueScore = 0;
            scoreScript.NetworkredScore = 0;
        }
    }

    [ServerCallback]
    public void resetPlayerStats(string team)
    {
        // Every player in playerGOs is reset, whatever team string is passed.
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<PlayerStats>().ResetStats();
        }

        // updates scoreboard on all clients
        UpdateTheScoreboardVars();
    }

    [ServerCallback]
    public void resetPlayers(string team)
    {
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<PlayerStats>().ResetPlayer();
        }

        // updates scoreboard on all clients
        UpdateTheScoreboardVars();
    }

    [ServerCallback]
    public void teamSwap(string playerName)
    {
        // Uses the same '@' prefix lookup as kickPlayer, then recolours every player because the
        // swapped player's colour has changed.
        string nameAdd = "@" + playerName;
        GameObject obj = playerGOs.Find(p => p.name == nameAdd);
        if (obj == null) return; //no such player here
        obj.GetComponent<PlayerFlag>().switchTeam();
        ColorForAll();

        // updates scoreboard on all clients
        UpdateTheScoreboardVars();
    }

    [ServerCallback]
    public void RemovePlayerFromPlayerGOs(string name)
    {
        // This match is exact, with no '@' added. If no name matches, Find returns null and
        // Remove(null) leaves the list unchanged.
        GameObject obj = playerGOs.Find(p => p.name == name);
        playerGOs.Remove(obj);

        // updates scoreboard on all clients
        UpdateTheScoreboardVars();
    }

    /// <summary>
    /// A true isRed means one player moved from green to purple, so green goes down by one and
    /// purple up by one; false does the opposite.
    /// </summary>
    public void TeamSwapNumbers(bool isRed)
    {
        if (isRed)
        {
            greenPlayers--;
            purplePlayers++;
        }
        else
        {
            greenPlayers++;
            purplePlayers--;
        }
    }

    public void newPlayerJoined()
    {
        StartCoroutine(newPlayerBaseFlags());
    }

    /// <summary>
    /// Waits 1.5 seconds before both base flags run NewJoinBaseFlag, so the refresh happens after
    /// the call returns, not at once.
    /// </summary>
    IEnumerator newPlayerBaseFlags()
    {
        yield return new WaitForSeconds(1.5f);
        redBaseFlag.GetComponent<FlagManager>().NewJoinBaseFlag();
        blueBaseFlag.GetComponent<FlagManager>().NewJoinBaseFlag();
    }
    
    public void ServerUpdateAllPlayersWeaponandShield()
    {
        StartCoroutine(updatePlayers());
    }

    /// <summary>
    /// After a 1.75 second wait, every player in the list runs both its PlayerFlag and WeaponSelect
    /// refresh.
    /// </summary>
    IEnumerator updatePlayers()
    {
        yield return new WaitForSeconds(1.75f);
        foreach(GameObject obj in playerGOs)
        {
            obj.GetComponent<PlayerFlag>().NewPlayer();
            obj.GetComponent<WeaponSelect>().newPlayer();
        }
    }

    public void NameTagUpdate()
    {
        // Each player object sends its own name tag RPC.
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<PlayerFlag>().CallRpcNameTag();
        }
    }

    [ServerCallback]
    public void PlayerPickUpBaseFlag(string team)
    {
        // team names the side whose base flag was taken: "green" affects isRed players and
        // "purple" affects the others. The else-if tests !isRed, so a player with no team also
        // matches "purple". A speed RPC is sent only when shieldName is "capture".
        foreach(GameObject obj in playerGOs)
        {
            if (obj.GetComponent<PlayerFlag>().isRed && team =="green")
            {
                SheildHandaler sheildScript = obj.GetComponent<SheildHandaler>();
                if (sheildScript.shieldName == "capture")
                {
                    RpcSpeedChanger(obj.name);
                }
            } else if (!obj.GetComponent<PlayerFlag>().isRed && team == "purple")
            {
                SheildHandaler sheildScript = obj.GetComponent<SheildHandaler>();
                if (sheildScript.shieldName == "capture")
                {
                    RpcSpeedChanger(obj.name);
                }
            }
        }
    }

    [ClientRpc]
    void RpcSpeedChanger(string playerName)
    {
        // Runs on every client; each finds the named object in its own scene and applies the speed
        // change only if that copy currently reports hasShield.
        GameObject obj = GameObject.Find(playerName);
        if (obj.GetComponent<SheildHandaler>().hasShield)
        {
            obj.GetComponent<NickController>().SpeedIncreaseOrDecrease(7f, 3f);
        }

    }

    public void ShutdownServer()
    {
        // Each player is reported "offline" through changeActivity, which strips the '@' from the
        // name, before the network manager object is asked to remove the server.
        foreach (GameObject obj in playerGOs)
        {
            changeActivity(obj.name, "offline", "ingame");
        }
        GameObject.Find("_NetworkManager").GetComponent<NetworkMan>().ServerRemove();
    }

    [ServerCallback]
    public void openDoor(string doorName)
    {
        // The door RPC goes through each player's doors component, once per player in playerGOs.
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<doors>().CallRpcOpenDoor(doorName);
        }
    }
    [ServerCallback]
    public void closeDoor(string doorName)
    {
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<doors>().CallRpcCloseDoor(doorName);
        }
    }

    [ServerCallback]
    public void PurpleBridge()
    {
        // Toggles the purple bridge: it starts out, so the first call sends CallMoveBridge(true,
        // false) and a call at least 10 seconds later sends (true, true). The first argument picks
        // purple (true) or green (false) and the second is the new out state.
        if (!PurpleBridgeMoving)
        {
            PurpleBridgeMoving = true;
            if (PurpleBridgeOut)
            {
                PurpleBridgeOut = false;
                foreach (GameObject player in playerGOs)
                {
                    player.GetComponent<PlayerStats>().CallMoveBridge(true, false);
                }
            }
            else
            {
                PurpleBridgeOut = true;
                foreach (GameObject player in playerGOs)
                {
                    player.GetComponent<PlayerStats>().CallMoveBridge(true, true);
                }
            }
            // The string form of StartCoroutine passes the flag that tells BridgeMovingTimer which
            // Moving flag to clear.
            StartCoroutine("BridgeMovingTimer", true);
        }
    }

    [ServerCallback]
    public void GreenBridge()
    {
        // Same toggle as PurpleBridge, with false as the first CallMoveBridge argument.
        if (!GreenBridgeMoving)
        {
            GreenBridgeMoving = true;
            if (GreenBridgeOut)
            {
                GreenBridgeOut = false;
                foreach (GameObject player in playerGOs)
                {
                    player.GetComponent<PlayerStats>().CallMoveBridge(false, false);
                }
            }
            else
            {
                GreenBridgeOut = true;
                foreach (GameObject player in playerGOs)
                {
                    player.GetComponent<PlayerStats>().CallMoveBridge(false, true);
                }
            }
            StartCoroutine("BridgeMovingTimer", false);
        }
    }
    IEnumerator BridgeMovingTimer(bool isPurple)
    {
        // Any bridge call within these 10 seconds is ignored because its Moving flag is still
        // true.
        yield return new WaitForSeconds(10);
        if (isPurple)
        {
            PurpleBridgeMoving = false;
        } else
        {
            GreenBridgeMoving = false;
        }
    }

    [ServerCallback]
    public void ResetBridges(string t)
    {
        // Puts both bridges back to out and unlocked, then tells each player to move both bridges
        // out, whatever string is passed.
        GreenBridgeOut = true;
        PurpleBridgeOut = true;
        GreenBridgeMoving = false;
        PurpleBridgeMoving = false;
        foreach (GameObject player in playerGOs)
        {
            player.GetComponent<PlayerStats>().CallMoveBridge(false, true);
            player.GetComponent<PlayerStats>().CallMoveBridge(true, true);
        }
    }

    [ServerCallback]
    public void StartRound()
    {
        // Order matters: everything is reset first, and team choices are cleared last. The final
        // UpdateTheScoreboardVars then finds no isRed or isBlue player, so every slot comes out
        // empty. resetPlayers and resetPlayerStats each send the scoreboard as well, so it is sent
        // three times.
        resetPlayers(string.Empty);
        resetPlayerStats(string.Empty);
        resetScore("both");
        ResetBridges(string.Empty);
        resetFlags("both");

        greenPlayers = 0;
        purplePlayers = 0;
        // Clients start team selection and their 30-second countdown here, while the server clears
        // team state just after.
        RpcRoundCountdown();
        foreach (GameObject obj in playerGOs)
        {
            obj.GetComponent<PlayerStats>().hasPickedTeam = false;
            obj.GetComponent<PlayerFlag>().NetworkisRed = false;
            obj.GetComponent<PlayerFlag>().NetworkisBlue = false;
        }

        UpdateTheScoreboardVars();
    }
    [ClientRpc]
    void RpcRoundCountdown()
    {
        // Each client acts only on its own player, found by the "myPlayer" tag, and locks its
        // movement until EndRoundCountdown runs.
        GameObject myPlayer = GameObject.FindGameObjectWithTag("myPlayer");
        myPlayer.GetComponent<PlayerStats>().NewRoundSelectTeam();
        myPlayer.GetComponent<NickController>().canControlMovement = false;
        myPlayer.GetComponent<InputManager>().RoundControlInput(false, true, true, false,false);
        StartCoroutine(roundCountdown());
    }

    IEnumerator roundCountdown()
    {
        // The label value and the wait both use 30 seconds, so the display falls from 29 to 0 just
        // before the wait ends and the label is cleared.
        countdownTime = 30;
        countingDown = true;
        yield return new WaitForSeconds(30);
        countingDown = false;
        countDownText.text = string.Empty;
        EndRoundCountdown();
    }
    void EndRoundCountdown()
    {
        GameObject myPlayer = GameObject.FindGameObjectWithTag("myPlayer");
        myPlayer.GetComponent<NickController>().canControlMovement = true;
        // Movement comes back, and input gets the same flags as at round start except that the
        // first one is now true.
        myPlayer.GetComponent<InputManager>().RoundControlInput(true, true, true,false,false);
    }

    [ServerCallback]
    public void SpawnPickup(int pickupID)
    {
        // IDs 1 to 4 map to g1, g2, p1 and p2 under their own transforms, and any other ID does
        // nothing. Passing false to Instantiate keeps the prefab's local offset under the parent.
        // The name must be set before Spawn because PickupPickup matches on these names.
        if (pickupID == 1)
        {
            GPickup1 = true;
            pickupG1 = Instantiate(pickupGO, GPickup1Transform, false);
            pickupG1.name = "g1";
            NetworkServer.Spawn(pickupG1);
        } else if (pickupID == 2)
        {
            GPickup2 = true;
            pickupG2 = Instantiate(pickupGO, GPickup2Transform, false);
            pickupG2.name = "g2";
            NetworkServer.Spawn(pickupG2);
        } else if (pickupID == 3)
        {
            PPickup1 = true;
            pickupP1 = Instantiate(pickupGO, PPickup1Transform, false);
            pickupP1.name = "p1";
            NetworkServer.Spawn(pickupP1);
        } else if (pickupID == 4)
        {
            PPickup2 = true;
            pickupP2 = Instantiate(pickupGO, PPickup2Transform, false);
            pickupP2.name = "p2";
            NetworkServer.Spawn(pickupP2);
        }
    }
    [ServerCallback]
    public bool PickupPickup(string name)
    {
        // Returns true once per spawn. If "g1" is claimed twice before its respawn, the first call
        // destroys it and returns true, and the second returns false until pickupCooldown respawns
        // it 45 seconds later.
        if (name == "g1" && GPickup1)
        {
            GPickup1 = false;
            NetworkServer.Destroy(pickupG1);
            StartCoroutine(pickupCooldown(1));
            return true;
        }  else if (name == "g2" && GPickup2)
        {
            GPickup2 = false;
            NetworkServer.Destroy(pickupG2);
            StartCoroutine(pickupCooldown(2));
            return true;
        } else if (name == "p1" && PPickup1)
        {
            PPickup1 = false;
            NetworkServer.Destroy(pickupP1);
            StartCoroutine(pickupCooldown(3));
            return true;
        } else if (name == "p2" && PPickup2)
        {
            PPickup2 = false;
            NetworkServer.Destroy(pickupP2);
            StartCoroutine(pickupCooldown(4));
            return true;
        }
        return false;
    }
    IEnumerator pickupCooldown(int pickupID)
    {
        // Calls SpawnPickup again with the same ID, which sets the bool back to true and creates a
        // new instance.
        yield return new WaitForSeconds(45);
        SpawnPickup(pickupID);
    }

    [ServerCallback]
    public void UpdateTheScoreboardVars()
    {
        // Only the names are cleared, and old kill and death values stay in place. This works
        // because clients treat an empty name as an empty slot and ignore its numbers.
        PurpleName01 = string.Empty;
        PurpleName02 = string.Empty;
        GreenName01 = string.Empty;
        GreenName02 = string.Empty;

        int purpleSlot = 0;
        int greenSlot = 0;

        // Slots follow playerGOs order, and a third player on one team gets no slot. Trim('@')
        // strips '@' from both ends, so "@nick" is shown as "nick".
        foreach(GameObject p in playerGOs)
        {
            PlayerStats ps = p.GetComponent<PlayerStats>();
            if (p.GetComponent<PlayerFlag>().isRed)
            {
                ++purpleSlot;
                if(purpleSlot == 1)
                {
                    PurpleName01 = p.name.Trim('@');
                    PurpleKills01 = ps.kills;
                    PurpleDeaths01 = ps.deaths;
                } else if (purpleSlot == 2)
                {
                    PurpleName02 = p.name.Trim('@');
                    PurpleKills02 = ps.kills;
                    PurpleDeaths02 = ps.deaths;
                }
            } else if(p.GetComponent<PlayerFlag>().isBlue)
            {
                ++greenSlot;
                if (greenSlot == 1)
                {
                    GreenName01 = p.name.Trim('@');
                    GreenKills01 = ps.kills;
                    GreenDeaths01 = ps.deaths;
                }
                else if (greenSlot == 2)
                {
                    GreenName02 = p.name.Trim('@');
                    GreenKills02 = ps.kills;
                    GreenDeaths02 = ps.deaths;
                }
            }
        }

        RpcDisplayScoreboardVars(PurpleName01, PurpleKills01, PurpleDeaths01, PurpleName02, PurpleKills02, PurpleDeaths02, GreenName01, GreenKills01, GreenDeaths01, GreenName02, GreenKills02, GreenDeaths02);
    }
	
    // the values go with the Rpc, as the synced fields reach clients after it
    [ClientRpc]
    void RpcDisplayScoreboardVars(string PurpleName01, int PurpleKills01, int PurpleDeaths01, string PurpleName02, int PurpleKills02, int PurpleDeaths02,
        string GreenName01, int GreenKills01, int GreenDeaths01, string GreenName02, int GreenKills02, int GreenDeaths02)
    {
        // A slot with an empty name is blanked. Otherwise it shows the name, kills and deaths
        // separated by fixed runs of spaces.
        if (PurpleName01 != string.Empty)
        {
            PurpleSlot1.text = PurpleName01 + "           Kills: " + PurpleKills01 + "           Deaths: " + PurpleDeaths01;
        } else
        {
            PurpleSlot1.text = string.Empty;
        }

        if (PurpleName02 != string.Empty)
        {
            PurpleSlot2.text = PurpleName02 + "           Kills: " + PurpleKills02 + "           Deaths: " + PurpleDeaths02;
        }
        else
        {
            PurpleSlot2.text = string.Empty;
        }

        if (GreenName01 != string.Empty)
        {
            GreenSlot1.text = GreenName01 + "           Kills: " + GreenKills01 + "           Deaths: " + GreenDeaths01;
        }
        else
        {
            GreenSlot1.text = string.Empty;
        }

        if (GreenName02 != string.Empty)
        {
            GreenSlot2.text = GreenName02 + "           Kills: " + GreenKills02 + "           Deaths: " + GreenDeaths02;
        }
        else
        {
            GreenSlot2.text = string.Empty;
        }
    }

    /// <summary>
    /// These accessors read and write the team count fields directly, with no extra step.
    /// </summary>
    public int NetworkpurplePlayers
    {
        get { return purplePlayers; }
        set { purplePlayers = value; }
    }

    public int NetworkgreenPlayers
    {
        get { return greenPlayers; }
        set { greenPlayers = value; }
    }
}
