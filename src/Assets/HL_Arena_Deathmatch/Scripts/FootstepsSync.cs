/*
 * Plays a random footstep clip only for remote players and only when the AudioSource is idle. The
 * bounce-pad clip always plays and cuts off any current clip.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FootstepsSync : MonoBehaviour
{
    public AudioSource aS;
    public AudioClip[] footsteps;
    public AudioClip bouncePad;
    public bool isNotTheLocalPlayer = true;

    public void PlayFootsteps()
    {

        if (isNotTheLocalPlayer)
        {
            if (!aS.isPlaying)
            {
                // Integer Random.Range excludes 8, so footsteps must hold at least eight clips.
                aS.clip = footsteps[Random.Range(0, 8)];
                aS.Play();
            }
        }
    }

    public void BouncePad()
    {
        aS.clip = bouncePad;
        aS.Play();
    }
}
