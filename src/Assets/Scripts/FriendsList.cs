/*
 * Lets a player object fetch a friends list and a game-server list from web endpoints and show the
 * servers in the menu. On the main menu the local player sends its "@"-prefixed account name to
 * the server, which stores it as the object's name. Setting getFriends makes the server post that
 * name and send the reply text to clients, which log it. CallRefresh makes the server fetch the
 * server list and send it to every client. The local player's copy splits that list into ports,
 * names and player counts, then fills the menu slots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq; //comes with .net 3.5+
using UnityEngine.Networking;

public class FriendsList : NetworkBehaviour {

	/// <summary>
	/// Flag polled in Update; it is reset before sending, so each true value sends one request.
	/// </summary>
	public bool getFriends;
	private string FriendURL = "http://games.example/Friends.php";
	public string[] serverEntries;

	public List<string> eachServer = new List<string>();
	public List<string> serverPorts = new List<string>();
	public List<string> serverNames = new List<string>();
	public List<string> serverPlayers = new List<string>();


	public GameObject serverSlot;
	public GameObject serverContent;

	public List<GameObject> serverSlots = new List<GameObject>();

	void Start() {
		if(isLocalPlayer){
			
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu") {
				// Expects an "_AccountDetails" object in the scene.
				string username = "@" + GameObject.Find ("_AccountDetails").GetComponent<AccountDetails> ().accountName;
				name = username;
				CmdSendMMName (username);
			}
		}
	}

	[Command]
	void CmdSendMMName(string playerName){
		// Runs on the server, so the server's copy carries the account name that FetchFriends
		// later posts.
		name = playerName;
	}
	void Update(){
		if (getFriends) {
			getFriends = false;
			CmdGetFriends ();
		}
	}
	[Command]
	public void CmdGetFriends(){
		StartCoroutine (FetchFriends ());
	}
	IEnumerator FetchFriends(){
		WWWForm form = new WWWForm ();
		// Posts the object name, which is the account name set in Start and CmdSendMMName.
		form.AddField ("usernamePost", gameObject.name);
		WWW www = new WWW (FriendURL, form);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) { //failed: no list to send
			yield break;
		}

		// Sends the reply to every client's copy of this object.
		RpcReceiveFriends (www.text);
	}
	[ClientRpc]
	void RpcReceiveFriends(string myFriends){
		Debug.Log (myFriends);
	}

	//client sends command which tells server to calculate and RPC all the information

	//REFRESH SERVER LIST
	//command -> client request -> ien -> server gets list and RPCs client server info
	public void CallRefresh(){
		CmdRefresh();
	}
	[Command]
	void CmdRefresh(){
		StartCoroutine (FetchServers ());
	}
	IEnumerator FetchServers(){
		string RefreshURL = "http://games.example/GetServers.php";

		WWWForm form2 = new WWWForm ();
		form2.AddField ("getServersPost", "all");

		WWW www2 = new WWW (RefreshURL, form2);
		yield return www2;
		if (!string.IsNullOrEmpty (www2.error)) { //failed: the clients keep the list they have
			yield break;
		}

		RpcGetServers (www2.text);
	}

	[ClientRpc]
	void RpcGetServers(string serverInfo){
		//do all the client side business here

		if (isLocalPlayer) {
			// Clears the lists so each refresh replaces the previous results rather than
			// appending.
			eachServer.Clear ();
			serverNames.Clear ();
			serverPorts.Clear ();
			serverPlayers.Clear ();

			// Entries are separated by '^' and fields by '~'; for example
			// "7777~Alpha~3^7778~Beta~1^" gives two filled entries and one empty one.
			serverEntries = serverInfo.Split ('^');

			int counter = 0;
			foreach (string serverEntry in serverEntries) {
				// counter counts only non-empty entries, but an empty entry still adds one empty
				// field to eachServer.
				if (serverEntry != string.Empty) {
					counter = counter + 1;
				}
				string[] fields = serverEntry.Split ('~');
				foreach (string field in fields) {
					eachServer.Add (field);
				}
			}
			int alternate = 0;
			// Fields are dealt in turn to ports, names and player counts, so each entry is
			// expected to hold exactly those three fields.
			foreach (string field in eachServer) {
				if (alternate == 0) {
					serverPorts.Add (field);
					alternate = 1;
				} else if (alternate == 1) {
					serverNames.Add (field);
					alternate = 2;
				} else if (alternate == 2) {
					serverPlayers.Add (field);
					alternate = 0;
				}
			}
			InfoToUI (counter);

		}
	}
	private void InfoToUI(int counter){
		serverContent = GameObject.Find("Content");
		serverSlots = serverContent.GetComponent<Slots>().AllServerSlots;
		foreach(GameObject slot in serverSlots){
			slot.SetActive (false);
		}

		// With counter 2, slot 0 gets server index 1 and is named "2", and slot 1 gets server
		// index 0, so servers appear in reverse order.
		for(int i = counter ; i > 0 ; i--){

			GameObject foundSlot = serverSlots[counter - i];
			foundSlot.SetActive (true);
			foundSlot.name = i.ToString();
			foundSlot.GetComponent<ServerInfo> ().Infos (serverNames[i - 1], serverPlayers[i - 1], 1);
			// The slot's button is named after the server port.
			foundSlot.GetComponentInChildren<Button>().gameObject.name = serverPorts[i -1];
		}
	}
}
