using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class DroppedFlag : MonoBehaviour {

	public bool taken;
	/// <summary>
	/// This stays false for 0.5 seconds after spawning, so a just-dropped flag can't be redeemed at
	/// once.
	/// </summary>
	[SerializeField] private bool canbeTaken = false;

	//True if red, false if blue
	public bool RedFlag;
	public bool BlueFlag;

	public string pName = string.Empty;
	
	void Start () {
		StartCoroutine ("waitToBeTaken");
		StartCoroutine (resetTimer ());
	}
	
	/// <summary>
	/// Returns true at most once per instance, because taken is never reset.
	/// </summary>
	public bool redeem () {
		if (!taken && canbeTaken) {
			taken = true;
			return true;
		}

		return false;
	}

	IEnumerator waitToBeTaken () {
		yield return new WaitForSeconds (.5f);
		canbeTaken = true;
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "Die") {
			// With pName empty, neither touching "Die" nor the 30-second timer does anything.
			if (pName != string.Empty) {
				string color = string.Empty;
				// Only RedFlag is read: true gives "red", and anything else gives "blue".
				if (RedFlag) {
					color = "red";
				} else {
					color = "blue";
				}
				GameObject dropper = GameObject.Find(pName);
				if (dropper != null) {
					dropper.GetComponent<PlayerFlag>().CallResetCommand(color);
				} else { //the dropper has left and no command can carry the reset: it is done where this is the server
					GameObject.Find ("_GameManager").GetComponent<GameManager>().resetFlags(color);
					Destroy (gameObject);
				}
			}
		}
	}

	IEnumerator resetTimer () {
		yield return new WaitForSeconds (30);
		if (pName != string.Empty) {
			string color = string.Empty;
			if (RedFlag) {
				color = "red";
			} else {
				color = "blue";
			}
			GameObject dropper = GameObject.Find(pName);
			if (dropper != null) {
				dropper.GetComponent<PlayerFlag>().CallResetCommand(color);
			} else { //the dropper has left and no command can carry the reset: it is done where this is the server
				GameObject.Find ("_GameManager").GetComponent<GameManager>().resetFlags(color);
				Destroy (gameObject);
			}
		}
	}
}
