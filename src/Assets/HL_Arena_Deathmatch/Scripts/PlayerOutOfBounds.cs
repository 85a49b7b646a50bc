/*
 * When the character controller touches an object named "Die" or tagged "die", sends 1000 damage
 * through PlayerStats.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerOutOfBounds: MonoBehaviour
{
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.name == "Die" || hit.gameObject.tag == "die")
        {
            GetComponent<PlayerStats>().SendDamage(1000);
        }
    
    }
}
