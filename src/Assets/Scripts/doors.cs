/*
 * Animates doors by setting the Animator bool "isOpen" on the object found by name, either only on
 * this machine through OpenDoor and CloseDoor or on every client through the ClientRpc pair. The
 * CallRpc wrappers let other code start those broadcasts, which only reach clients when invoked on
 * the server.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class doors : NetworkBehaviour {

	private bool isColliding;
	private bool isColliding2;
	public bool checkDoor;

	[ClientRpc]
	public void RpcOpenDoor(string doorName)
	{
		// GameObject.Find only finds active objects, so the door object must be active under
		// exactly this name.
		GameObject doorTrig = GameObject.Find (doorName);
		doorTrig.GetComponent<Animator> ().SetBool ("isOpen", true);
	}

	[ClientRpc]
	public void RpcCloseDoor(string doorName)
	{
		GameObject doorTrig = GameObject.Find (doorName);
		doorTrig.GetComponent<Animator> ().SetBool ("isOpen", false);
	}
	public void OpenDoor(string doorName)
	{
		GameObject doorTrig = GameObject.Find (doorName);
		doorTrig.GetComponent<Animator>().SetBool("isOpen", true);
	}
	public void CloseDoor(string doorName)
	{
		GameObject doorTrig = GameObject.Find (doorName);
		doorTrig.GetComponent<Animator>().SetBool("isOpen", false);
	}

	public void CallRpcOpenDoor(string doorName)
	{
		RpcOpenDoor (doorName);
	}

	public void CallRpcCloseDoor(string doorName)
	{
		RpcCloseDoor (doorName);
	}
}
