/*
 * Runs match networking on top of NetworkManager. As a client it reads the target port from the
 * account object, maps that port to a server address, connects, and returns to the main menu on
 * disconnect. As a server it registers with a web listing service and counts connections, sending
 * arrivals beyond four to spectator mode. On a player's disconnect it frees any carried flag,
 * lowers team counts and reports the player offline after a delay. currentPlayersConnected and
 * spawnMode are shared by the connect, add-player, disconnect and spectator-switch paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

public class NetworkMan : NetworkManager
{
    /// <summary>
    /// Gates the I, O, K and L keys: each acts only while this is false and sets it to true, so
    /// only one mode starts.
    /// </summary>
    private bool select;
    public GameObject disconnectedText, mainCam;
    public FlagManager PurpleFlagManager, GreenFlagManager;
    public bool RedFlagWithPlayer, BlueFlagWithPlayer;
    private bool joinTheGame;
    /// <summary>
    /// Server-side count of connections that hold a player slot; spectators are taken back out when
    /// spawned or switched.
    /// </summary>
    private int currentPlayersConnected;
    public GameObject SpecPrefab;

    public string serverName = "2v2 CTF - US East 01";

    int serverPort = 8888;

    /// <summary>
    /// -5 marks a port not yet read; Update and SetPort replace it with the port stored on the
    /// _AccountDetails object.
    /// </summary>
    int netPort = -5;

    /// <summary>
    /// "player" or "spec"; SetupConnectedPlayerOnServer reads it to decide whether a new object
    /// joins GameManager.playerGOs.
    /// </summary>
    public string spawnMode = "player";

    /// <summary>
    /// Stays empty until SetIPAddress matches a port; an unmatched port keeps whatever address was
    /// set before.
    /// </summary>
    string ipAddress = string.Empty;

    void Start()
    {
        select = true;
        joinTheGame = true;
    }

    /// <summary>
    /// Asks the listing service for a port, then starts the server on it; a non-numeric reply makes
    /// int.Parse throw, ending the coroutine before StartupServer runs.
    /// </summary>
    IEnumerator PickPort()
    {
        string PortPickURL = "http://gameservice.example/PickPort.php";
        WWWForm formP = new WWWForm();
        formP.AddField("getPortPost", 1);
        WWW www = new WWW(PortPickURL, formP);
        yield return www;

        serverPort = int.Parse(www.text);
       
        Debug.Log("Server Port: " + serverPort);
        StartupServer();
    }

    private void Update()
    {
        // The first frame copies the stored port and the next frame joins and clears joinTheGame,
        // so the join happens once; a stored port of -5 keeps it polling.
        if (joinTheGame && netPort == -5)
        {          
            netPort = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().serverPort;
        }
        else if (joinTheGame && netPort != -5)
        {
            JoinGame();
            joinTheGame = false;
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            if (!select)
            {
                select = true;
                StartupServer();
            }
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            if (!select)
            {
                select = true;
                JoinGame();
            }
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            if (!select)
            {
                select = true;
                StartupHost();
            }
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            if (!select)
            {
                select = true;
                LocalJoinGame();
            }
        }
    }

    public void StartupServer()
    {
        // The port must be set before StartServer; registration with the listing service runs as a
        // coroutine after the server is up.
        NetworkManager.singleton.networkPort = serverPort;
        NetworkManager.singleton.StartServer();
        Application.targetFrameRate = 60;
        StartCoroutine(AddServer());
        Camera.main.GetComponent<AudioListener>().enabled = true;
    }


    /// <summary>
    /// Runs two requests in order: the name reply overwrites serverName, then that name and
    /// serverPort are posted, so later count and removal requests use the same name.
    /// </summary>
    IEnumerator AddServer()
    {
        string NameURL = "http://gameservice.example/PickName.php";
        WWWForm formN = new WWWForm();
        formN.AddField("getNamePost", "t");
        WWW wwwN = new WWW(NameURL, formN);
        yield return wwwN;
        Debug.Log(wwwN.text);

        serverName = wwwN.text;

        string ServerAddURL = "http://gameservice.example/Server.php";
        WWWForm form = new WWWForm();
        form.AddField("nameserverPost", serverName);
        form.AddField("portPost", serverPort);
        WWW www = new WWW(ServerAddURL, form);
        yield return www;
    }

    public void ServerRemove()
    {
        StartCoroutine(RemoveServer());
    }

    /// <summary>
    /// Waits half a second and posts the removal, then shuts the server down only after the reply
    /// arrives.
    /// </summary>
    IEnumerator RemoveServer()
    {
        Debug.Log("Remove Server");

        yield return new WaitForSeconds(.5f);
        string ServerRemoveURL = "http://gameservice.example/RemoveServer.php";
        WWWForm form = new WWWForm();
        form.AddField("nameserverPost", serverName);
        form.AddField("portPost", serverPort);
        WWW www = new WWW(ServerRemoveURL, form);
        yield return www;
        Debug.Log(www.text);

        NetworkServer.Shutdown();
    }

    public void StartupHost()
    {
        // Uses netPort as it stands, so it must already hold the stored port rather than -5.
        NetworkManager.singleton.networkPort = netPort;
        NetworkManager.singleton.StartHost();
    }

    /// <summary>
    /// SetIPAddress runs before SetPort, so it sees netPort as it stands; Update calls this only
    /// after netPort has been loaded.
    /// </summary>
    public void JoinGame()
    {
        SetIPAddress();
        SetPort();
        NetworkManager.singleton.StartClient();
    }

    public void LocalJoinGame()
    {
        SetLocalIPAddress();
        SetPort();
        NetworkManager.singleton.StartClient();
    }

    /// <summary>
    /// Maps netPort to one of three addresses through fixed port lists, e.g. 8783 picks the second;
    /// the lists don't overlap, so at most one branch matches.
    /// </summary>
    void SetIPAddress()
    {
        if (netPort == 8882 || netPort == 8883 || netPort == 8884 || netPort == 8885 || netPort == 8886 || netPort == 8888)
        {
            ipAddress = "203.0.113.1";
        }

        if (netPort == 8782 || netPort == 8783 || netPort == 8784 || netPort == 8785 || netPort == 8786 || netPort == 8788)
        {
            ipAddress = "203.0.113.2";
        }

        if (netPort == 8682 || netPort == 8683 || netPort == 8684 || netPort == 8685 || netPort == 8686 || netPort == 8688)
        {
            ipAddress = "203.0.113.3";
        }

        NetworkManager.singleton.networkAddress = ipAddress;
    }

    void SetLocalIPAddress()
    {
        NetworkManager.singleton.networkAddress = "localhost";
    }

    void SetPort()
    {    
        if (netPort == -5)
        {
            netPort = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().serverPort;
        }

        NetworkManager.singleton.networkPort = netPort;
    }

    /// <summary>
    /// The base handler runs first, then the main camera and the notice are shown while the return
    /// to the menu waits.
    /// </summary>
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        Debug.Log("Successfully diconnected from the server");
        mainCam.SetActive(true);
        disconnectedText.SetActive(true);

        StartCoroutine(DisconnectScreenBackToMenu());
    }

    /// <summary>
    /// After two seconds it keeps the login network manager, stops the client, loads MainMenu and
    /// calls Reconnect on the account object.
    /// </summary>
    IEnumerator DisconnectScreenBackToMenu()
    {
        yield return new WaitForSeconds(2f);
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().KeepLoginNetworkMan();
        NetworkManager.singleton.StopClient();
        SceneManager.LoadScene("MainMenu");
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().Reconnect();
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        // Uses the count reserved in OnServerConnect; below four, the next arrivals spawn as
        // players again, while exactly four leaves spawnMode unchanged.
        if (conn.playerControllers.Count == 0 || conn.playerControllers[0].gameObject.GetComponent<SpecMan>() == null) //a spectator was uncounted when it became one
        {
            currentPlayersConnected--;
        }
        if (currentPlayersConnected < 4)
        {
            spawnMode = "player";
        }

        Debug.Log("Client disconnected");
        // Empty when the connection never got a player, which skips the team cleanup below.
        string playerName = conn.playerControllers.Count > 0 ? conn.playerControllers[0].gameObject.name : string.Empty;

        // Only names containing '@' go through the flag and team cleanup.
        if (playerName.Contains("@"))
        {
            GameObject player = GameObject.Find(playerName);
            player.GetComponent<PlayerStats>().CallRpcKillPlaceAble();
            bool red = player.GetComponent<PlayerFlag>().isRed;
            bool blue = player.GetComponent<PlayerFlag>().isBlue;

            // A red carrier sets the green flag back to base and a blue carrier the purple one.
            if (player.GetComponent<PlayerFlag>().hasCarryFlag)
            {
                if (red)
                {
                    GreenFlagManager.NetworkhasBaseFlag = true;
                }
                if (blue)
                {
                    PurpleFlagManager.NetworkhasBaseFlag = true;
                }
            }

            GameObject.Find("_GameManager").GetComponent<GameManager>().RemovePlayerFromPlayerGOs(playerName);

            // Red lowers purplePlayers and blue lowers greenPlayers, each through its
            // Network-prefixed setter.
            if (red == true)
            {
                GameManager manager = GameObject.Find("_GameManager").GetComponent<GameManager>();
                manager.NetworkpurplePlayers = manager.purplePlayers - 1;
            }

            if (blue == true)
            {
                GameManager manager = GameObject.Find("_GameManager").GetComponent<GameManager>();
                manager.NetworkgreenPlayers = manager.greenPlayers - 1;
            }
        }

        // The name was read before base.OnServerDisconnect, so it is still available for the
        // delayed offline report.
        StartCoroutine(DecreasePlayerCount());
        base.OnServerDisconnect(conn);
        Debug.Log("Client disconnected");
        StartCoroutine(offlineTimer(playerName));
    }

    IEnumerator DecreasePlayerCount()
    {
        string PlayerCountURL = "http://gameservice.example/PlayerCount2.php";
        WWWForm form = new WWWForm();
        form.AddField("serverPost", serverName);
        WWW www = new WWW(PlayerCountURL, form);
        yield return www;
    }

    /// <summary>
    /// The count rises before the player is added, so OnServerAddPlayer sees it: e.g. the fifth
    /// connection makes 5, sets spawnMode to "spec" and is given a spectator.
    /// </summary>
    public override void OnServerConnect(NetworkConnection conn)
    {
        currentPlayersConnected++;
        if (currentPlayersConnected > 4)
        {
            spawnMode = "spec";
        }

        base.OnServerConnect(conn);
        StartCoroutine(SetupConnectedPlayerOnServer(conn));

        StartCoroutine(IncreasePlayerCount());
    }

    IEnumerator IncreasePlayerCount()
    {
        // Reads serverName from the NetworkMan on _NetworkManager; this local hides the field.
        string serverName = GameObject.Find("_NetworkManager").GetComponent<NetworkMan>().serverName;

        string PlayerCountURL = "http://gameservice.example/PlayerCount.php";
        WWWForm form = new WWWForm();
        form.AddField("serverPost", serverName);
        WWW www = new WWW(PlayerCountURL, form);
        yield return www;
    }

    /// <summary>
    /// Starts the POST without waiting for it, and nothing reads the reply.
    /// </summary>
    public void ChangeActivity(string usern, string activity, string cAct)
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", usern );
        form.AddField("actPost", activity );
        form.AddField("cActPost", cAct);
        WWW www = new WWW("http://gameservice.example/Activity.php", form);
    }

    IEnumerator offlineTimer(string pID)
    {
        string accountName = pID.Trim('@', '~');
        yield return new WaitForSeconds(7f);
        ChangeActivity(accountName, "offline", "ingame");
    }

    /// <summary>
    /// After one second it reads the connection's first player controller, so the player must have
    /// been added by then; the player joins playerGOs only if spawnMode is "player" at that moment.
    /// </summary>
    IEnumerator SetupConnectedPlayerOnServer(NetworkConnection conn)
    {
        yield return new WaitForSeconds(1f);
        string playerName = conn.playerControllers[0].gameObject.name;
        GameObject player = GameObject.Find(playerName);
        GameManager gameMan = GameObject.Find("_GameManager").GetComponent<GameManager>();

        gameMan.ServerUpdateAllPlayersWeaponandShield();

        if (spawnMode == "player")
        {
            gameMan.playerGOs.Add(player);
        }
    }

    /// <summary>
    /// Above four, the count is lowered by one and a SpecPrefab instance becomes this connection's
    /// player, e.g. 5 becomes 4 with a spectator; otherwise the default player prefab is spawned.
    /// </summary>
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        if (currentPlayersConnected > 4)
        {
            currentPlayersConnected--;

            GameObject player = Instantiate(SpecPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }
        else
        {
            base.OnServerAddPlayer(conn, playerControllerId);
        }
    }

    /// <summary>
    /// Frees a player slot and swaps the connection's player for a spectator. Destroy takes effect
    /// at the end of the frame, so the old object's name can still be read for
    /// RemovePlayerFromPlayerGOs; the new object replaces controller 0.
    /// </summary>
    public void SwitchToSpec(PlayerSetup oldPlayer)
    {
        currentPlayersConnected--;

        NetworkConnection conn = oldPlayer.connectionToClient;
        GameObject player = Instantiate(SpecPrefab, Vector3.zero, Quaternion.identity);
        Destroy(oldPlayer.gameObject);
        GameManager manager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        manager.RemovePlayerFromPlayerGOs(oldPlayer.gameObject.name);
        NetworkServer.ReplacePlayerForConnection(conn, player, 0);

        manager.ServerUpdateAllPlayersWeaponandShield();
    }
}
