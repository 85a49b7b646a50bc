/*
 * Extends and retracts a bridge over time. MoveBridge plays the button sound and raises one of two
 * direction flags, and Update then nudges the middle and end pieces a little each frame until they
 * reach their stops. Extending grows the middle piece's X scale toward 1 and slides both pieces
 * toward local X 0. Retracting shrinks that scale toward 0, slides the middle toward X 18 and the
 * end toward X 35, then shows EndCap again. A ten-second coroutine clears each flag as a backstop
 * in case Update never does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BridgeMover : MonoBehaviour {

	public GameObject MiddlePieces;
	public GameObject EndPieces;
	public GameObject EndCap;

	bool moveIn;
	bool moveOut;

	public float scaleIntensity;
	public float moveIntensity;
	public float endMoveIntensity;

	public AudioSource buttonSource;

	/// <summary>
	/// Stopping the coroutine by name before starting it restarts the ten-second timer on every
	/// press instead of stacking timers.
	/// </summary>
	public void MoveBridge (bool goOut) {
		buttonSource.Play ();
		if (goOut) {
			moveOut = true;
			EndCap.SetActive(false);
			StopCoroutine ("OutFalse");
			StartCoroutine ("OutFalse");
		} else {
			moveIn = true;
			StopCoroutine ("InFalse");
			StartCoroutine ("InFalse");
		}
	}

	void Update () {
		if (moveOut) {
			Vector3 curScale = MiddlePieces.transform.localScale;
			// With scaleIntensity 0.5, a scale of 0 reaches 1 in about 2 seconds; the overshoot is
			// snapped back to 1 on the next frame.
			if (curScale.x < 1) {
				MiddlePieces.transform.localScale = new Vector3 (curScale.x + (scaleIntensity * Time.deltaTime), curScale.y, curScale.z);
			} else {
				MiddlePieces.transform.localScale = new Vector3 (1, curScale.y, curScale.z);
			}

			Vector3 curPos = MiddlePieces.transform.localPosition;
			if (curPos.x > 0) {
				MiddlePieces.transform.localPosition = new Vector3 (curPos.x - (moveIntensity * Time.deltaTime), curPos.y, curPos.z);
			}

			Vector3 curPosEnd = EndPieces.transform.localPosition;
			if (curPosEnd.x > 0) {
				EndPieces.transform.localPosition = new Vector3 (curPosEnd.x - (endMoveIntensity * Time.deltaTime), curPosEnd.y, curPosEnd.z);
			} else if (EndPieces.transform.localPosition.x != 0) {
				EndPieces.transform.localPosition = new Vector3 (0, curPosEnd.y, curPosEnd.z);
				moveOut = false;
			}
		}

		if (moveIn) {
			Vector3 curScale = MiddlePieces.transform.localScale;
			if (curScale.x > 0) {
				MiddlePieces.transform.localScale = new Vector3 (curScale.x - (scaleIntensity * Time.deltaTime), curScale.y, curScale.z);
			} else {
				MiddlePieces.transform.localScale = new Vector3 (0, curScale.y, curScale.z);
			}

			Vector3 curPos = MiddlePieces.transform.localPosition;
			if (curPos.x < 18) {
				MiddlePieces.transform.localPosition = new Vector3 (curPos.x + (moveIntensity * Time.deltaTime), curPos.y, curPos.z);
			}

			Vector3 curPosEnd = EndPieces.transform.localPosition;
			if (curPosEnd.x < 35) {
				EndPieces.transform.localPosition = new Vector3 (curPosEnd.x + (endMoveIntensity * Time.deltaTime), curPosEnd.y, curPosEnd.z);
			} else if (EndPieces.transform.localPosition.x != 35) {
				EndPieces.transform.localPosition = new Vector3 (35, curPosEnd.y, curPosEnd.z);
				EndCap.SetActive(true);
				moveIn = false;
			}
		}
	}

	IEnumerator OutFalse () {
		yield return new WaitForSeconds (10);
		moveOut = false;
	}

	IEnumerator InFalse () {
		yield return new WaitForSeconds (10);
		moveIn = false;
	}
}
