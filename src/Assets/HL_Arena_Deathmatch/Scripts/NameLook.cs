/*
 * Each frame, aims the object at the main camera, then turns it 180° about Y.
 */
using UnityEngine;

public class NameLook : MonoBehaviour {

	private void Update()
	{
        transform.LookAt(Camera.main.transform);
        transform.Rotate(0, 180, 0);
	}
}
