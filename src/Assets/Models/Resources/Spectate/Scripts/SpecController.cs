/*
 * Flies and turns a spectator each frame from mouse and keyboard input while canControl is true.
 * Mouse X turns the whole object, Mouse Y tilts only the camera, and movement is built in local
 * space, turned to world space and moved through the character controller. Other scripts steer it
 * by clearing canControl and by writing verticalRotation or horizontalRotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecController : MonoBehaviour
{
	public CharacterController cc;
	public float movementSpeed;
	public float mouseSensitivity;
	public float verticalRotation;
	public float horizontalRotation;
	[SerializeField] private float forwardSpeed;
	[SerializeField] private float sideSpeed;
	public float sprintMultiplier;
	public float jumpForce;
	[SerializeField] private float verticalVelocity;
	public Camera playerCam;
	public bool canControl = true;

	void Update()
	{
		if (canControl) {
			
			float mouseDelta = Input.GetAxisRaw ("Mouse X") * mouseSensitivity;
			transform.Rotate (0f, mouseDelta + horizontalRotation, 0f);
			// Any turn queued in horizontalRotation from outside is applied once and then cleared.
			horizontalRotation = 0f;

			verticalRotation -= Input.GetAxisRaw ("Mouse Y") * mouseSensitivity;
			playerCam.transform.localRotation = Quaternion.Euler (verticalRotation, 0, 0f);
		

			forwardSpeed = Input.GetAxis ("Vertical") * movementSpeed;
			sideSpeed = Input.GetAxis ("Horizontal") * movementSpeed;
		

			// Jump rises, left Control sinks and neither keeps height; Jump wins when both are
			// held.
			if (Input.GetButton ("Jump")) {
				verticalVelocity = jumpForce;
			} else if (Input.GetKey (KeyCode.LeftControl)) {
				verticalVelocity = -jumpForce;
			} else {
				verticalVelocity = 0f;
			}

			Vector3 speed = new Vector3 (sideSpeed, verticalVelocity, forwardSpeed);
			// Rotating by the object's rotation makes forward and sideways follow the way it
			// faces.
			speed = transform.rotation * speed;

			if (Input.GetKey (KeyCode.LeftShift)) {
				speed *= sprintMultiplier;
			}

			if (cc.enabled) {
				cc.Move (speed * Time.deltaTime);
			}
		}
	}
}
