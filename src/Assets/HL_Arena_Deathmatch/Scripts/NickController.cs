/*
 * Moves a first-person character through a CharacterController. Update reads the mouse and
 * movement axes, applies recoil, jumps and bounce-pad launches, builds a local velocity, moves the
 * controller, sets the run and strafe animator bools, and eases the camera's field of view.
 * Vertical speed comes from two loops: FixedUpdate adds fall gravity while not jumping, and Update
 * adds jump gravity while grounded or jumping. The timed speed effects share changeSpeed,
 * changeDuration, isSpeedChanged and the FOV flags, so each later call overwrites the one before.
 * Other components steer it through canControl, the recoil fields and KnockBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]

public class NickController : MonoBehaviour {
    
    /// <summary>
    /// Copied into movementSpeed when a jump lands. Nothing in this class writes it.
    /// </summary>
    public float movementSpeedSave;

    /// <summary>
    /// Pitch in degrees, kept within ±upDownRange. horizontalRotation is extra yaw that is added
    /// once, then zeroed.
    /// </summary>
    public float verticalRotation;
    public float horizontalRotation;

    /// <summary>
    /// These per-frame axis speeds come from input while control is on. They are zeroed when
    /// control is first lost and set directly during a knock-back.
    /// </summary>
    [SerializeField]
    private float forwardSpeed = 14f;
    [SerializeField]
    private float sideSpeed = 14f;

    CharacterController cc = null;
    [SerializeField]
    private float verticalVelocity;
    bool delayedJump = false;
    [SerializeField]
    private bool isJump = false;
    [SerializeField]
    private bool isBoost = false;
    /// <summary>
    /// Both default to 0, which leaves the character with no gravity unless they are set in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private float jumpGravityMultiplier = 0;
    [SerializeField]
    private float fallGravityMultiplier = 0;

    /// <summary>
    /// Timed speed changes are computed from originalMoveSpeed. Jumps and knock-backs scale
    /// movementSpeed directly.
    /// </summary>
    public float movementSpeed = 14f;
    public float originalMoveSpeed = 14f;
    public float mouseSensitivity = 5f;
    public float upDownRange = 60f;
    /// <summary>
    /// Applied only when moving purely forward, with no strafe.
    /// </summary>
    public float sprintMultiplier = 10;
    public float jumpForce = 20;

    public Animator playerAnim;
    private bool noAir = true;

    public bool canControl = true;
    
    /// <summary>
    /// Edge latch: it ensures the speeds are zeroed once, on the first frame control is lost, and
    /// clears when control returns.
    /// </summary>
    public bool canControlKnown = false;
    public bool canControlMovement = true;

    /// <summary>
    /// 0 means no recoil, 2 requests recoil (the timer resets and the value becomes 1), and 1
    /// applies recoil until timerRecoil exceeds recoilTime.
    /// </summary>
    public int applyRecoil = 0;
    public float verticalRecoilAmount = 0;
    public float horizontalRecoilAmount = 0;
    /// <summary>
    /// Grace distance below the feet within which a jump is still allowed while the character is
    /// not grounded.
    /// </summary>
    public float jumpRayMaxDist = 0;

    public float recoilTime = 0;
    float timerRecoil;

    bool currentlyKnockedUp = false;

    public float changeSpeed = 0;
    float changeDuration = 0;

    public int speedCharges = 0;

    bool isSpeedChanged = false;

    public Camera playerCam;

    /// <summary>
    /// Each flag eases the FOV at 40° per second: increase toward 100, normal toward 85, decrease
    /// toward 70.
    /// </summary>
    bool increaseFOV = false;
    bool normalFOV = false;
    bool decreaseFOV = false;

    bool speedChargeCD = false;

    private void Start()
    {
        cc = GetComponent<CharacterController>();
    }

    private void FixedUpdate()
    {
        // While airborne and not jumping, gravity times the multiplier is added on every physics
        // step, without time scaling. With gravity at -9.81 and a multiplier of 0.1, that is
        // -0.981 per step.
        if(isJump == false && cc.isGrounded == false)
        {
            verticalVelocity += Physics.gravity.y * fallGravityMultiplier;
        }

        // When grounded and not jumping, vertical speed resets to one step's worth, so the
        // controller keeps pressing down and stays grounded.
        if(isJump == false && cc.isGrounded == true)
        {
            verticalVelocity = Physics.gravity.y * fallGravityMultiplier;
        }
    }

    private void Update()
    {
        // Because the input reads below need control, zeroing the speeds stops the character
        // instead of letting it drift at its last speed.
        if (canControl == false && canControlKnown == false)
        {
            canControlKnown = true;
            forwardSpeed = 0;
            sideSpeed = 0;
        }
        if (canControl == true && canControlKnown == true)
        {
            canControlKnown = false;
        }

        // Landing ends the jump and restores the speed that the jump reduced.
        if (isJump == true && cc.isGrounded == true)
        { 

            isJump = false;
            movementSpeed = movementSpeedSave;
        }


        if (canControl == true)
        {
            // Without recoil, mouse X turns the body and mouse Y tilts only the camera.
            if(applyRecoil == 0)
            {
                float horizontalRotationValue = Input.GetAxisRaw("Mouse X") * mouseSensitivity;

                transform.Rotate(0, horizontalRotationValue + horizontalRotation, 0);
                horizontalRotation = 0;

                verticalRotation -= Input.GetAxisRaw("Mouse Y") * mouseSensitivity;
                verticalRotation = Mathf.Clamp(verticalRotation, -upDownRange, upDownRange);
                playerCam.transform.localRotation = Quaternion.Euler(verticalRotation, 0, 0);
            }
        }

        // Setting 2 during an active recoil restarts its timer.
        if(applyRecoil == 2)
        {
            timerRecoil = 0;
            applyRecoil = 1;
        }

        // Recoil is added per second on top of mouse input. With verticalRecoilAmount 30 and
        // recoilTime 0.2, the camera pitches up about 6°, since lower X angles look upward.
        if (canControl == true && applyRecoil > 0)
        {
            if(applyRecoil < 2)
            {
                float horizontalRotationValue = Input.GetAxisRaw("Mouse X") * mouseSensitivity;
                float horizontalRecoil = horizontalRecoilAmount * Time.deltaTime;

                horizontalRotationValue = horizontalRotationValue + horizontalRecoil;

                transform.Rotate(0, horizontalRotationValue + horizontalRotation, 0);
                horizontalRotation = 0;

                verticalRotation -= Input.GetAxisRaw("Mouse Y") * mouseSensitivity;
                float verticalRecoil = verticalRecoilAmount * Time.deltaTime;
                verticalRotation = verticalRotation - verticalRecoil;

                verticalRotation = Mathf.Clamp(verticalRotation, -upDownRange, upDownRange);
                playerCam.transform.localRotation = Quaternion.Euler(verticalRotation, 0, 0);


                timerRecoil = timerRecoil + Time.deltaTime;

                if(timerRecoil > recoilTime)
                {
                    applyRecoil = 0;
                }
            }
        }
        // During a knock-back canControlMovement is false, so the knock-back speeds are kept
        // instead of input.
        if (canControl == true && canControlMovement == true)
        {
            forwardSpeed = Input.GetAxis("Vertical") * movementSpeed;
            sideSpeed = Input.GetAxis("Horizontal") * movementSpeed;
        }

        // Jump gravity applies only while grounded or jumping, and FixedUpdate's fall gravity
        // covers the remaining case.
        if (cc.isGrounded == true || isJump == true)
        {
            float gravity = Physics.gravity.y * jumpGravityMultiplier;
            verticalVelocity = verticalVelocity + gravity * Time.deltaTime;
        }

        // A grounded jump, or one allowed by the grace raycast, cuts movementSpeed by 25% until
        // landing: 14 becomes 10.5.
        if (Input.GetButtonDown("Jump"))
        {
            if (canControl == true && cc.isGrounded == true)
            {
                verticalVelocity = jumpForce;
                movementSpeed = movementSpeed * 0.75F;
                isJump = true;
            }
            else
            {
                Vector3 feet = new Vector3(transform.position.x, transform.position.y - cc.height / 2, transform.position.z);
                RaycastHit hit;
                if (Physics.Raycast(feet, new Vector3(0, -1, 0), out hit, jumpRayMaxDist))
                {
                    if (canControl == true)
                    {


                        verticalVelocity = jumpForce;
                        movementSpeed = movementSpeed * 0.75F;
                        isJump = true;
                    }
                }
            }
        }

        // At 40° per second, going from 85 to 100 takes about 0.375 s, and the value is snapped to
        // exactly 100 at the end.
        if(increaseFOV == true)
        {
            if(playerCam.fieldOfView < 100)
            {

                playerCam.fieldOfView = playerCam.fieldOfView + 40 * Time.deltaTime;

            }
            else
            {
                increaseFOV = false;
                playerCam.fieldOfView = 100;
            }
        }

        // Approaches 85 from either side, snaps to 85 when it overshoots, and clears the flag once
        // it sits exactly on 85.
        if(normalFOV == true)
        {
            if(playerCam.fieldOfView != 85)
            {
                if (playerCam.fieldOfView < 85)
                {

                    playerCam.fieldOfView = playerCam.fieldOfView + 40 * Time.deltaTime;

                    if (playerCam.fieldOfView > 85)
                    {
                        playerCam.fieldOfView = 85;
                    }

                }

                if(playerCam.fieldOfView > 85)
                {
                    playerCam.fieldOfView = playerCam.fieldOfView - 40 * Time.deltaTime;

                    if(playerCam.fieldOfView < 85)
                    {
                        playerCam.fieldOfView = 85;
                    }
                }
            }
            else
            {
                normalFOV = false;
            }
        }

        if(decreaseFOV == true)
        {
            if(playerCam.fieldOfView > 70)
            {

                playerCam.fieldOfView = playerCam.fieldOfView - 40 * Time.deltaTime;

            }
            else
            {
                decreaseFOV = false;
                playerCam.fieldOfView = 70;
            }
        }

        // isBoost is set by the jump-pad trigger and fires on the next grounded frame, launching
        // at jumpForce plus 12 without the 25% speed cut. A PlayerSetup component must be present.
        if (cc.isGrounded == true && isBoost == true)
        {


            GetComponent<PlayerSetup>().BounceCall();
            isBoost = false;
            verticalVelocity = jumpForce + 12;
            isJump = true;
        }

        if (delayedJump == true && cc.isGrounded == true)
        {
            verticalVelocity = jumpForce;

            delayedJump = false;
            isJump = true;
        }

        // The local velocity is rotated into world space by the body's rotation.
        Vector3 speed = new Vector3(sideSpeed, verticalVelocity, forwardSpeed);
        speed = transform.rotation * speed;

        // For example, forwardSpeed 14 with sprintMultiplier 10 gives 140 units per second
        // horizontally, while the vertical speed is left unchanged.
        if (forwardSpeed > 0 && sideSpeed == 0)
        {
            speed = new Vector3(speed.x * sprintMultiplier, speed.y, speed.z * sprintMultiplier);
        }

        // Movement is skipped entirely while the controller is disabled.
        if (cc.enabled == true)
        {
            cc.Move(speed * Time.deltaTime);
        }

        if(noAir != cc.isGrounded)
        {
            noAir = cc.isGrounded;
        }

        // Forward motion takes precedence over strafing. In the air, both bools are cleared.
        if(cc.isGrounded == true && playerAnim.isActiveAndEnabled == true)
        {
            if (forwardSpeed > 0 || forwardSpeed < 0)
            {
                playerAnim.SetBool("isRunning", true);
                playerAnim.SetBool("isSidding", false);
            }
            else if (sideSpeed > 0 || sideSpeed < 0)
            {
                playerAnim.SetBool("isRunning", false);
                playerAnim.SetBool("isSidding", true);
            }
            else
            {
                playerAnim.SetBool("isRunning", false);
                playerAnim.SetBool("isSidding", false);
            }
        }else if(playerAnim.isActiveAndEnabled == true)
        {
            playerAnim.SetBool("isRunning", false);
            playerAnim.SetBool("isSidding", false);
        }

        // While time remains, speed is recomputed every frame as originalMoveSpeed plus
        // changeSpeed, which overrides any jump scaling. When time runs out, the original speed is
        // restored. Example: slower gives 14 - 4 = 10 for 2 s.
        if(isSpeedChanged)
        {
            if(changeDuration > 0)
            {

                changeDuration = changeDuration - Time.deltaTime;
                movementSpeed = originalMoveSpeed + changeSpeed;
            }
            else
            {
                movementSpeed = originalMoveSpeed;
                isSpeedChanged = false;
            }
        }
    }

    /// <summary>
    /// The FOV starts returning to normal after 3 s, whatever dur is.
    /// </summary>
    public void SpeedIncreaseOrDecrease(float newSpeed, float dur)
    {
        changeSpeed = newSpeed;
        changeDuration = dur;
        isSpeedChanged = true;

        increaseFOV = true;
        StartCoroutine(speedBoostTimer());
    }

    private void OnTriggerEnter(Collider col)
    {

        // The jump pad arms only when no flag is carried. A PlayerFlag component is required.
        if (col.gameObject.tag == "jumpPad" && GetComponent<PlayerFlag>().hasCarryFlag == false)
        {

            isBoost = true;

        }

    }

    IEnumerator jumpDelay()
    {     
        yield return new WaitForSeconds(0.5F);       
    }

    /// <summary>
    /// True when grounded, or when ground lies within 0.2 below the feet. In the latter case the
    /// controller is snapped down by the hit distance, so the check has a side effect.
    /// </summary>
    bool isGround()
    {
        if (cc.isGrounded)
            return true;

        Vector3 feet = new Vector3(transform.position.x, transform.position.y - cc.height / 2, transform.position.z);
        RaycastHit hit;
        if (Physics.Raycast(feet, new Vector3(0, -1, 0), out hit, 0.2f))
        {

            cc.Move(new Vector3(0, -hit.distance, 0));
            return true;
        }

        return false;
    }

    /// <summary>
    /// -4 speed for 2 s. The FOV narrows toward 70, then returns to 85 when the 2 s timer ends.
    /// </summary>
    public void slower()
    {

        changeSpeed = -4;
        changeDuration = 2;
        decreaseFOV = true;
        isSpeedChanged = true;
        StartCoroutine(slowerTimer());

    }

    IEnumerator slowerTimer()
    {
        yield return new WaitForSeconds(2);
        normalFOV = true;
    }

    /// <summary>
    /// +4 speed for 2 s, with the FOV widening toward 100 and returning after 2 s.
    /// </summary>
    public void Speed()
    {

        changeSpeed = 4;
        changeDuration = 2;
        increaseFOV = true;
        isSpeedChanged = true;
        StartCoroutine(speedTimer());

    }

    IEnumerator speedTimer()
    {
        yield return new WaitForSeconds(2);
        normalFOV = true;
    }

    

    /// <summary>
    /// Ignored while a knock-back is running. Each knock-back blocks the next one for 2 s.
    /// </summary>
    public void KnockBack(Vector3 shieldRot)
    {
        if(currentlyKnockedUp == false)
        {
            currentlyKnockedUp = true;
            StartCoroutine(KnockedUp(shieldRot));
        }
    }

    IEnumerator KnockedUp(Vector3 shieldRot)
    {
        Debug.Log("Shield Rotation: " + shieldRot.y);
        Debug.Log("Player Rotation: " + gameObject.transform.rotation.eulerAngles.y);

        canControlMovement = false;

        // The angle is the player's yaw minus the shield's yaw minus 90°. When the two yaws are
        // equal, the angle is -90°: forward speed is -18 and side speed is 0, so the player is
        // pushed straight back.
        float moveAngle = (gameObject.transform.rotation.eulerAngles.y - shieldRot.y - 90) * Mathf.Deg2Rad;

        forwardSpeed = 18 * Mathf.Sin(moveAngle);
        sideSpeed = 18 * Mathf.Cos(moveAngle);
        // The extra movementSpeed matters only once input resumes after 1 s. Landing then restores
        // movementSpeedSave.
        verticalVelocity = jumpForce * 1.6f;
        movementSpeed = movementSpeed * 1.5f;

        isJump = true;

        yield return new WaitForSeconds(1);
        

        canControlMovement = true;

        yield return new WaitForSeconds(1);

        currentlyKnockedUp = false;
    }

    /// <summary>
    /// Needs a charge, no active cooldown and ground contact, and isGround may snap the controller
    /// down. Each use spends one charge for +7 speed over 1 s, then a 6 s cooldown.
    /// </summary>
    public void SpeedChargeUse()
    {
        if(speedCharges > 0)
        {
            if(speedChargeCD == false)
            {
                if (isGround() == true || cc.isGrounded == true)
                {
                    speedChargeCD = true;
                    speedCharges -= 1;
                    increaseFOV = true;
                    changeSpeed = 7;
                    changeDuration = 1;
                    isSpeedChanged = true;
                    StartCoroutine(speedChargeCooldown());
                    StartCoroutine(speedChargeTimer());
                }
            }
        }
    }

    IEnumerator speedChargeTimer()
    {
        yield return new WaitForSeconds(1);
        normalFOV = true;
    }

    IEnumerator speedBoostTimer()
    {
        yield return new WaitForSeconds(3);
        normalFOV = true;
    }

    IEnumerator speedChargeCooldown()
    {
        yield return new WaitForSeconds(6);
        speedChargeCD = false;
    }
}
