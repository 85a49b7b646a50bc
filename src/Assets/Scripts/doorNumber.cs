/*
 * Opens a door through the GameManager while something tagged "otherPlayer" stays in this trigger,
 * and closes it after 3-second checks find no contact. OnTriggerStay sets isOpen and clears
 * canClose. Update turns the change into an open call, resets isOpen, starts the close coroutine,
 * and sets canClose again on frames with no change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;


public class doorNumber : MonoBehaviour
{
	public GameObject door;
	public string doorName;
	public int objectsInTrigger;
	public bool check;
	private bool isOpenOld;
	private bool isOpen;
	private bool canClose;
	private bool isRunning;

	void Start()
	{
		// doorName is taken from the door object's name, replacing any inspector value.
		doorName = door.gameObject.name;
	}
	public void OnTriggerStay(Collider other)
	{

		if (other.gameObject.tag == "otherPlayer") {
			isOpen = true;
			canClose = false;
		}



	}
	void Update()
	{

		if (isOpenOld != isOpen) {
			if (isOpen == true) {
				GameObject.Find ("_GameManager").GetComponent<GameManager> ().openDoor (doorName);
				// Reset right away so that further contact counts as a new change and calls
				// openDoor again.
				isOpen = false;
			}

			isOpenOld = isOpen;
			if (!isRunning) {
				StartCoroutine ("close");
			}

		} else {
			canClose = true;
		}
	}

	IEnumerator close()
	{
		isRunning = true;
		yield return new WaitForSeconds (3);

		// If contact happened during the wait, the check repeats after another 3 seconds.
		if (canClose) {
			GameObject.Find ("_GameManager").GetComponent<GameManager> ().closeDoor (doorName);
			isRunning = false;
		} else {
			StartCoroutine ("close");
		}


	}
}
