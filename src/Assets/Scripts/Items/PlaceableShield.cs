/*
 * Only stores a public placer GameObject reference and defines no behavior.
 */
using UnityEngine;

public class PlaceableShield : MonoBehaviour {

    public GameObject placer;
	
}
