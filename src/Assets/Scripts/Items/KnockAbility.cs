using UnityEngine;

public class KnockAbility : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void OnTriggerStay(Collider other)
    {
        // if activate hit hox is active and colliding with a player
        if (this.isActiveAndEnabled)
        {
            Debug.Log(other.gameObject.name); // can see if we hit a player

            // Runs on every physics step while the player overlaps, so knockback is sent
            // repeatedly.
            if (other.gameObject.tag == "otherPlayer")
            {
                Vector3 velocityRotation = gameObject.transform.rotation.eulerAngles;
                Debug.Log("Knock Back Hit Box Colliding with Player!");

                // Needs PlayerStats on this object or a parent, and sends this hit box's rotation.
                GetComponentInParent<PlayerStats>().CallCmdSendKnockBack(other.gameObject.name, velocityRotation); // call the command on our player object


            }
            
        }





    }


}
