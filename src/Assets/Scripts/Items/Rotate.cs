using UnityEngine;

public class Rotate : MonoBehaviour {

	// Use this for initialization
	private void Start () {
        // Adds a new BoxCollider at start, even if one already exists.
        gameObject.AddComponent(typeof(BoxCollider));


    }
}
