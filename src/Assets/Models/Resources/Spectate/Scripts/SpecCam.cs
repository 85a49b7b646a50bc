/*
 * Empty component that SpecMan searches for under a player object to locate that player's camera.
 */
using UnityEngine;

public class SpecCam : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
