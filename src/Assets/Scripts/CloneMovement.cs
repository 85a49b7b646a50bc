/*
 * Drives a clone that keeps running forward in its facing direction under simple gravity and shows
 * its owner's name. On the server, a name of the form "/Name" becomes the owner "@Name", and
 * twenty seconds later the object with that name is asked, through its PlayerStats, to remove the
 * clone.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CloneMovement : NetworkBehaviour {
	
	public CharacterController cc;
	
	public float fspeed;
	
	
	private bool nameHasBeenSet = false;
	
	[SyncVar]
	public string owner = string.Empty;
	
	public float verticalVelocity;
	
	public Animator playerAnim;
	
	public TextMesh nameTag;
	
	private bool nameTagSet;
	
	void FixedUpdate () {
		//apply gravity when not grounded
		if (!cc.isGrounded) {
			// Each physics step adds gravity.y × 0.06. With gravity at -9.81, that is about -0.59
			// per step.
			verticalVelocity += Physics.gravity.y * 0.06f;
		}
		//reset momentum when hitting ground
		if (cc.isGrounded) {
			// On the ground the speed resets to one small downward step rather than 0. The
			// CharacterController only reports grounded while it is being pushed into the floor.
			verticalVelocity = Physics.gravity.y * 0.06f;
		}
	}
	
	void Update () {
		Vector3 moveDirection = new Vector3 (0, verticalVelocity, fspeed);
		// Rotating the local vector turns forward speed into the clone's facing direction.
		moveDirection = transform.rotation * moveDirection;
		if (cc.enabled) {
			cc.Move (moveDirection * Time.deltaTime);
			playerAnim.SetBool("isRunning", true);
		}
		if (!nameTagSet) {
			if (owner != string.Empty) {
				nameTagSet = true;
				nameTag.text = owner.Trim('@');
			}
		}
	}
	
	[ServerCallback]
	void LateUpdate () {
		if (NetworkServer.active) {
			if (!nameHasBeenSet) {
				if (gameObject.name.Contains ("/")) {
					string name = gameObject.name.Trim (new char[] {'/'});
					name = "@" + name;
					owner = name;
				}
				// The '@' check also lets an owner already set to "@Name" start the timer, and
				// nameHasBeenSet makes this run only once.
				if (owner.Contains ("@")) {
					StartCoroutine(selfDestruct());
					nameHasBeenSet = true;
				}
			}
		}
	}
	
	IEnumerator selfDestruct() {
		yield return new WaitForSeconds (20);
		GameObject.Find (owner).GetComponent<PlayerStats> ().DestroyClone ();
	}
}
