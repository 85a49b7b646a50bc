/*
 * Sends chat from a client to the server, which runs lines starting with "/" as console commands.
 * Other lines are prefixed with the sender's object name, stripped of '@' and '~' at both ends (so
 * "@Bob" becomes "Bob"), and broadcast to every client's ChatCanvas.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

[NetworkSettings (channel = 3, sendInterval = 1)]
public class Chat : NetworkBehaviour {

	public string currentMessage;
	public DevConsole devCons;
	
	public void SendMess (string message) {
		CmdReceiveMessage(message);
	}

	[Command]
	void CmdReceiveMessage(string message) {
		if (message.StartsWith("/")) {
			devCons.SendConsoleCommand(message);
		} else {
			string userName = gameObject.name.Trim(new char[] {'@'});
			string fromAndMessage = userName.Trim(new char[] {'~'}) + ": " + message;
			RpcDeliverMessage(fromAndMessage);
		}
	}

	[ClientRpc]
	void RpcDeliverMessage(string message) {
		GameObject.Find ("ChatCanvas").GetComponent<ChatInterface>().AddLine(message);
	}
}
