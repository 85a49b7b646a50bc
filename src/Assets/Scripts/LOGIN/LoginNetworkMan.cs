/*
 * Extends the network manager so the game connects as a client automatically and marks users
 * offline after they disconnect. Update starts a client whenever connectMe is set, which both
 * Start and AccountDetails do. The A, S, Z and X keys start a server, a client, a host or a local
 * client, and select blocks these keys once any start has run. Every start sets port 8887 first.
 * When a connection closes on the server, the player object's name is posted as "offline" to an
 * activity endpoint after seven seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LoginNetworkMan : NetworkManager {


    /// <summary>
    /// Set by any start; once true, the A, S, Z and X keys do nothing for the life of this object.
    /// </summary>
    bool select;
    string ActivityURL = "http://accounts-backend.example/Activity.php";

    /// <summary>
    /// Server-side list of names that logged in, filled by Login.LoginCheck.
    /// </summary>
    public List<string> accNames = new List<string>();

    public GameObject disconnectedText;

    /// <summary>
    /// Read in Update and reset to false, so each time it is set starts exactly one client connect.
    /// </summary>
    public bool connectMe = false;

    void Start()
    {

        Application.targetFrameRate = 60;

        connectMe = true;

    }

    void Update()
    {
        if (connectMe == true)
        {
            // Reset first so the connect runs once per request, not on every frame.
            connectMe = false;
            select = true;
            JoinGame();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {

            if (!select)
            {
                select = true;
                StartupServer();
            }
            
        }

        if (Input.GetKeyDown(KeyCode.S))
        {

            if (!select)
            {
                select = true;
                JoinGame();
            }
        }


        if (Input.GetKeyDown(KeyCode.Z))
        {

            if (!select)
            {
                select = true;
                StartupHost();
            }
        }

        if (Input.GetKeyDown(KeyCode.X))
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
        SetPort();
        NetworkManager.singleton.StartServer();
    }

    public void StartupHost()
    {
        SetPort();
        NetworkManager.singleton.StartHost();
    }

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

    void SetIPAddress()
    {
        string ipAddress = "203.0.113.10";

        NetworkManager.singleton.networkAddress = ipAddress;
    }

    void SetLocalIPAddress()
    {
        string ipAddress = "localhost";

        NetworkManager.singleton.networkAddress = ipAddress;
    }

    void SetPort()
    {
        // Server, host and both client paths all use this one port.
        NetworkManager.singleton.networkPort = 8887;
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        // Skips connections that closed before a player object existed or after it was destroyed.
        if (conn.playerControllers.Count > 0 && conn.playerControllers[0].gameObject != null)
        {
            string pId = conn.playerControllers[0].gameObject.name;
            // Trim removes '@' only from the start and end of the name.
            pId = pId.Trim(new char[] { '@' });

            StartCoroutine(offlineTimer(pId));
        }

        base.OnServerDisconnect(conn);
    }

    public void ChangeActivity(string usern, string activity, string cAct)
    {
        WWWForm formA = new WWWForm();
        formA.AddField("usernamePost", usern);
        formA.AddField("actPost", activity);
        formA.AddField("cActPost", cAct);

        // Sent without waiting for or reading the reply.
        WWW wwwA = new WWW(ActivityURL, formA);
    }

    IEnumerator offlineTimer(string pID)
    {
        // Waits seven seconds after the disconnect before posting the offline activity.
        yield return new WaitForSeconds(7);

        ChangeActivity(pID, "offline", "menu");
    }

    public void Disconnect()
    {
        NetworkManager.singleton.StopClient();
    }
}
