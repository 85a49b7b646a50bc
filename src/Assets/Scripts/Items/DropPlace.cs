/*
 * Moves the object once onto the nearest surface in the masked layers directly below it, within
 * 1000 units.
 */
using UnityEngine;

public class DropPlace : MonoBehaviour {

    public LayerMask mask;
    /// <summary>
    /// Stays false until a downward hit succeeds, so a miss is retried every frame.
    /// </summary>
    bool hasMoved = false;


    // Update is called once per frame
    void Update () {
        
        if(!hasMoved)
        {
            RaycastHit hit;
            Ray ray = new Ray(gameObject.transform.position, new Vector3(0, -1, 0));
            if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                gameObject.transform.position = hit.point + new Vector3(0, 2.11f, 0);
                hasMoved = true;
            }
        }

      
	}
}
