/*
 * Shows shots fired by other players. CallReceiveShot invokes a ClientRpc, which under UNET runs
 * on every client when called from the server. On clients that do not own this player, it plays
 * the gun's sound and enables a LineRenderer tracer to the hit point. Each frame, Update re-pins
 * the muzzle-end vertices to the active gun's origin so the tracer follows the moving weapon.
 * After 0.2 s the laserTime coroutine hides the tracer and clears every per-gun flag and the
 * shotgun vertex counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LaserMan : NetworkBehaviour
{
    public LineRenderer laser;
    public Transform laserOriginP;
    public Transform laserOriginS;
    public Transform laserOriginLMG;
    public Transform laserOriginSMG;

    bool updateLaserOriginS = false;
    bool updateLaserOriginP = false;
    bool updateLaserOriginSMG = false;
    bool updateLaserOriginLMG = false;

    /// <summary>
    /// Even vertex index where the next shotgun pellet's hit point is written. Pellets fill indices
    /// 0, 2, 4 and so on, and Update pins the odd indices to the muzzle.
    /// </summary>
    int laserIndex = 0;

    public AudioSource aS;
    public AudioClip pistolShot;
    public AudioClip shotgunShot;
    public AudioClip[] smgShots; // SMG
    public AudioClip[] lmgShots; // LMG


    public void CallReceiveShot(Vector3 hitPoint, string gunName)
    {
        RpcShot(hitPoint, gunName);
    }

    [ClientRpc]
    void RpcShot(Vector3 hitPoint, string gunName)
    {
        // The owning client skips this whole effect.
        if (!isLocalPlayer)
        {
            if (gunName == "pistol")
            {

                

                aS.clip = pistolShot;
                aS.Play();

                updateLaserOriginP = true;
                // For single-shot guns, index 1 holds the hit point and Update fills index 0 and
                // indices 2 through 11 with the muzzle, which collapses the unused segments to
                // zero length. The LineRenderer therefore needs at least 12 positions.
                laser.SetPosition(1, hitPoint);
                laser.enabled = true;
                // Each call starts its own timer. The earliest pending timer ends the tracer for
                // every shot drawn since.
                StartCoroutine("laserTime");

            }


            if (gunName == "shotgun")
            {

                aS.clip = shotgunShot;
                aS.Play();

                updateLaserOriginS = true;
                // For example, the third pellet writes index 4 and moves the counter to 6,
                // producing a zigzag of lines that all meet at the muzzle.
                laser.SetPosition(laserIndex, hitPoint);
                laser.enabled = true;
                StartCoroutine("laserTime");
                laserIndex = laserIndex + 2;
            }

            if (gunName == "lmg")
            {

                // Integer Random.Range excludes the upper bound, so lmgShots needs at least 4
                // clips and smgShots at least 11.
                aS.clip = lmgShots[Random.Range(0, 4)];
                aS.Play();

                updateLaserOriginLMG = true;
                laser.SetPosition(1, hitPoint);
                laser.enabled = true;
                StartCoroutine("laserTime");

            }

            if (gunName == "smg")
            {

                aS.clip = smgShots[Random.Range(0, 11)];
                aS.Play();

                updateLaserOriginSMG = true;
                laser.SetPosition(1, hitPoint);
                laser.enabled = true;
                StartCoroutine("laserTime");

            }

        }

    }

    void Update()
    {
        // Odd indices are the muzzle ends of the shotgun zigzag. The even indices keep the pellet
        // hit points.
        if (updateLaserOriginS)
        {
            laser.SetPosition(1, laserOriginS.position);

            laser.SetPosition(3, laserOriginS.position);

            laser.SetPosition(5, laserOriginS.position);

            laser.SetPosition(7, laserOriginS.position);

            laser.SetPosition(9, laserOriginS.position);

            laser.SetPosition(11, laserOriginS.position);

        }

        // Every index except 1, which holds the hit point, is pinned to the muzzle. The LMG and
        // SMG blocks below follow the same layout.
        if (updateLaserOriginP)
        {
            laser.SetPosition(0, laserOriginP.position);

            laser.SetPosition(2, laserOriginP.position);

            laser.SetPosition(3, laserOriginP.position);

            laser.SetPosition(4, laserOriginP.position);

            laser.SetPosition(5, laserOriginP.position);

            laser.SetPosition(6, laserOriginP.position);

            laser.SetPosition(7, laserOriginP.position);

            laser.SetPosition(8, laserOriginP.position);

            laser.SetPosition(9, laserOriginP.position);

            laser.SetPosition(10, laserOriginP.position);

            laser.SetPosition(11, laserOriginP.position);

        }

        if (updateLaserOriginLMG)
        {
            laser.SetPosition(0, laserOriginLMG.position);

            laser.SetPosition(2, laserOriginLMG.position);

            laser.SetPosition(3, laserOriginLMG.position);

            laser.SetPosition(4, laserOriginLMG.position);

            laser.SetPosition(5, laserOriginLMG.position);

            laser.SetPosition(6, laserOriginLMG.position);

            laser.SetPosition(7, laserOriginLMG.position);

            laser.SetPosition(8, laserOriginLMG.position);

            laser.SetPosition(9, laserOriginLMG.position);

            laser.SetPosition(10, laserOriginLMG.position);

            laser.SetPosition(11, laserOriginLMG.position);

        }

        if(updateLaserOriginSMG)
        {

            laser.SetPosition(0, laserOriginSMG.position);

            laser.SetPosition(2, laserOriginSMG.position);

            laser.SetPosition(3, laserOriginSMG.position);

            laser.SetPosition(4, laserOriginSMG.position);

            laser.SetPosition(5, laserOriginSMG.position);

            laser.SetPosition(6, laserOriginSMG.position);

            laser.SetPosition(7, laserOriginSMG.position);

            laser.SetPosition(8, laserOriginSMG.position);

            laser.SetPosition(9, laserOriginSMG.position);

            laser.SetPosition(10, laserOriginSMG.position);

            laser.SetPosition(11, laserOriginSMG.position);

        }

    }

    IEnumerator laserTime()
    {
        // The tracer stays visible for 0.2 s after the earliest pending shot.
        yield return new WaitForSeconds(0.2F);
        laser.enabled = false;
        updateLaserOriginS = false;
        updateLaserOriginP = false;
        updateLaserOriginSMG = false;
        updateLaserOriginLMG = false;
        laserIndex = 0;
    }
}
