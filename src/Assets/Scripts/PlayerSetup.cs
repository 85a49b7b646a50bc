using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.Networking; //for unity networking

/// <summary>
/// PlayerStats is fetched with GetComponent in Start and CmdSendName, so it has to be present.
/// </summary>
[RequireComponent(typeof(PlayerStats))] //Making sure the player is properly networked and registered in GameManager

public class PlayerSetup : NetworkBehaviour
{
	[SerializeField] //component disablers
	Behaviour[] componentsToDisable;

	[SerializeField]
	GameObject[] selfComponentsToDisable;

	[SerializeField]
	GameObject[] objectsToDisable;

	[SyncVar] //variable that is set by the server, but sent to all
	public string plName = "Player(Clone)";

    public TextMesh NameTag;

    public Button greenTeam;    //buttons to make the player join team: green etc
    public Button purpleTeam;
    public GameObject purpleCover;
    public GameObject greenCover;
	public GameObject hitDetectionGO;

    bool heldDown = true;


	//Get the components to work
	void Start()
	{
		//setup whichever object you're having fun with, like red vs green team players etc;
		if (!isLocalPlayer)
		{
			DisableComponents();
			DisableObjects();
			gameObject.tag = "otherPlayer";
		}
		if (isLocalPlayer)
		{
			DisableSelfComponents();
			this.tag = "myPlayer";
			hitDetectionGO.layer = 21;

			//Assigning our player to the GameManger registry so it knows how many players there are etc
			PlayerStats thisPlayerStats = GetComponent<PlayerStats>();
			AccountDetails theAccount = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>();
			plName = "@" + theAccount.accountName;
			GameManager.RegisterPlayer(thisPlayerStats, plName);
			// Trim only strips '@' from the ends, e.g. "@sam" becomes "sam".
			NameTag.text = plName.Trim(new char[] { '@' });

			GameManager gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
			gameManager.newPlayerJoined();

		}
		
        
	}

	public void GreenTeam()
	{
        // "Player(Clone)" is the default plName, so a team can only be picked once this player has
        // a name.
        if (plName != "Player(Clone)")
        {
            CmdTeamS("green", plName);
        }
	}


	public void BounceCall()
	{
		CmdBounce();
	}
	[Command]
	void CmdBounce()
	{
		RpcBounce();
	}
	[ClientRpc]
	void RpcBounce()
	{
		GetComponentInChildren<FootstepsSync>().BouncePad();
	}

	public void PurpleTeam()
	{
        // Same check as GreenTeam, no team request until plName has changed from its default.
        if (plName != "Player(Clone)")
        {
            CmdTeamS("purple", plName);
        }
	}
    public void Spectate()
    {
        // Same check, no spectate request until plName has changed from its default.
        if (plName != "Player(Clone)")
        {
            CmdSpec();
        }
    }
    [Command]
    void CmdSpec()
    {
        GameObject.Find("_NetworkManager").GetComponent<NetworkMan>().SwitchToSpec(this);
    }
    [Command]
    void CmdTeamS(string team, string accName) //joins the team purple or green
    {
        // Any team string other than "purple" or "green" does nothing.
        if (team == "purple")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().PickTeam(accName, "purple");
            GetComponent<WeaponSelect>().UpdateShieldUnlocks(); //Upgrades Shield for Athletes
        }
        if (team == "green")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().PickTeam(accName, "green");
            GetComponent<WeaponSelect>().UpdateShieldUnlocks(); //Upgrades Shield for Athletes
        }
    }

	void Update()   //Do the awaking
	{
		// This runs only once, because after the rename the object is no longer called
		// "Player(Clone)".
		if (this.gameObject.name == "Player(Clone)")//this checks if its still cloned and renames it
		{
			this.gameObject.name = plName;//the reason this seems so weird is because theres 2 names for the same thing, plName needs its @ symbol for reason with sql
										  //this kind of sucks, because thats 2 gameobjects holding the same data, so they can't have the same variable name (c#, maybe could in c++)
			NameTag.text = plName.Trim(new char[] { '@' }); //we then remove the unneeded symbol for the name tag
		}

    }

    void LateUpdate() //pressing tab
    {
        // GetKeyDown is true for one frame only, so the canvas opens with one immediate refresh.
        if (Input.GetKeyDown(KeyCode.Tab) && isLocalPlayer)
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().ScoreboardCanvas.SetActive(true);//turn on the canvas for scoreboard
            CmdGetScoreboardInfo();
        }
        if (Input.GetKeyUp(KeyCode.Tab) && isLocalPlayer)
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().ScoreboardCanvas.SetActive(false);//turn off the canvas for scoreboard
        }
        // heldDown lets only one updateScoreboard coroutine run at a time, so holding Tab asks the
        // server for scoreboard data about once per second whatever the frame rate.
        if (Input.GetKey(KeyCode.Tab) && isLocalPlayer && heldDown) //if youre currently in game and holding tab down, spam the server for scoreboard updates
        {
            heldDown = false; //prevents nonsense networking dictated by computer speed
            StartCoroutine(updateScoreboard());
        }

    }

    [Command]
    void CmdGetScoreboardInfo()
    {
        GameObject.Find("_GameManager").GetComponent<GameManager>().UpdateTheScoreboardVars();
    }


    [Command]
    void CmdSendName(string name) //Setup function that sends info through the server in a way that all clients see the same thing etc
    {
        GameObject.Find("_NetworkManager").GetComponent<NetworkMan>().spawnMode = "player";
        // plName is a SyncVar, so setting it here on the server pushes the name to every client.
        plName = name;
        RpcRenameGO(name);
        PlayerStats thisPlayerStats = GetComponent<PlayerStats>();
        GameManager.RegisterPlayer(thisPlayerStats, this.plName);
        GameManager gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();

        string URL = "http://activity.example/Activity2.php"; //Sends the activity to the staff for them to monitor.
        WWWForm form = new WWWForm();
        // Strips '@' and '~' from both ends only, not from the middle.
        string tempName = name.Trim(new char[] { '@', '~' });
        form.AddField("usernamePost", tempName);
        form.AddField("actPost", "ingame");
        WWW www = new WWW(URL, form);

    }

    IEnumerator RenameGOWait()
    {
        yield return new WaitForSeconds(1f);
    }

    public override void OnStartServer()//The first call, calls RpcGetName
    {
        base.OnStartServer();
        // RpcGetName goes out one second after the server starts this object, not right away.
        StartCoroutine(waitForPlayer());
    }

    IEnumerator waitForPlayer()
    {
        yield return new WaitForSeconds(1f);
        RpcGetName();
    }

    [ClientRpc]
    void RpcGetName()//asks each client for their name wants to use on the server, for their PLAYER
    {
        if (isLocalPlayer)
        {
            CmdSendName(plName);
        }
    }
    [ClientRpc]
    void RpcRenameGO(string goName)//server updates the characters gameobject name so they can have an accurate log on scoreboards etc
    {
        if (isLocalPlayer)
        {
            gameObject.name = goName;
        }
    }

    void DisableComponents() //These do things like stop controling stuff on other peoples computer/cameras as well as setups for them on your computer
    {
        for (int i = 0; i < componentsToDisable.Length; i++)
        {
            componentsToDisable[i].enabled = false;
        }
    }
    void DisableObjects()
    {
        for (int i = 0; i < objectsToDisable.Length; i++)
        {
            objectsToDisable[i].SetActive(false);
        }
    }

    void DisableSelfComponents()
    {
        for (int i = 0; i < selfComponentsToDisable.Length; i++)
        {
            selfComponentsToDisable[i].SetActive(false);
        }
    }


    IEnumerator updateScoreboard()
    {
        yield return new WaitForSeconds(1f);
        heldDown = true;
        CmdGetScoreboardInfo();
    }
}
