/*
 * Moves a Rigidbody player from keyboard input. Each frame Update reads the axes and calls
 * MovePlayer, then casts a ray rayLength downward to set isGrounded, and copies whether Dash is
 * enabled into canDash. MovePlayer sets horizontal velocity, handles jump, a timed double jump,
 * shift sprint and C crouch, and eases the field of view. Dash disables this component while
 * dashing, which pauses all of it. Pressing G before the ability is held shows a message for two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RBMovement : MonoBehaviour
{
    Vector3 playerInput;

    [Header("Debug")]

    public float currentPlayerSpeed;
    [Header("Important")]

    [SerializeField] public Rigidbody rb;

    [SerializeField] public Dash dash;

    [SerializeField] public float defFOV = 90;
    [SerializeField] private float rayLength = 1f;

    [Header("PlayerMovment")]

    [SerializeField] public float walkSpeed; 
    [SerializeField] public float sprintSpeed; 
    [SerializeField] public bool isSprinting; 
    [SerializeField] public float jumpForce; 

    [Header("Crouching")]

    [SerializeField] public CapsuleCollider cc;
    [SerializeField] public bool isCrouched; 
    [SerializeField] public float defheight; 
    [SerializeField] public float crouchHeight; 
    [SerializeField] public float crouchSpeed; 
    [SerializeField] public float crouchLerp; 

    [Header("Sprint FOV")]

    [SerializeField] public float lerpTime;
    [SerializeField] public float sprintFOV;
    

    [Header("Ground Check")]

    [SerializeField] public bool isGrounded; 

    [Header("Double Jump")]

    [SerializeField] public bool canDoubleJump; 
    [SerializeField] public float doubleJumpForce; 
    [SerializeField] public float doubleJumpCoolDown; 
    [SerializeField] public AudioSource doubleJumpAudio; 
    [SerializeField] public AudioSource jumpAudio; 

    [Header("Dash Check")]
    public Dash dashCheck;
    public Animator dashText;
    public bool canDash;
    private void Start()
    {
        currentPlayerSpeed = walkSpeed;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    private void Update()
    {
        playerInput = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        MovePlayer();
        // The ground test runs after MovePlayer, so jump checks in MovePlayer use the previous
        // frame's isGrounded.
        Ray ray = new Ray(transform.position, -transform.up);
        Debug.DrawRay(transform.position, Vector3.down * rayLength);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, rayLength))
        {
            isGrounded = true;
            Debug.Log("Grounded");
        }
        else
        {
            isGrounded = false;
            Debug.Log("Not Grounded");
        }

        if(dash.enabled == false)
        {
            canDash = false;
        }
        if(dash.enabled == true)
        {
            canDash = true;
        }

        // canDash here reflects only whether Dash is enabled, so the message is for a missing
        // ability; Dash's own cooldown is not checked here.
        if(canDash == false && Input.GetKeyDown(KeyCode.G))
        {
            StartCoroutine(WaitTime());
        }
    }
    void MovePlayer()
    {
        Vector3 target = transform.TransformDirection(playerInput) * currentPlayerSpeed;
        // Keeping rb.velocity.y leaves gravity and jump impulses to physics, while
        // TransformDirection makes input relative to the player's facing.
        rb.velocity = new Vector3(target.x , rb.velocity.y , target.z);

        if (isSprinting == true)
        {
            // Dash, while enabled and not dashing, lerps toward the same field of view.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, sprintFOV, lerpTime * Time.deltaTime);
            currentPlayerSpeed = sprintSpeed;
        }

        if (isSprinting == false)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, defFOV, lerpTime * Time.deltaTime);
            currentPlayerSpeed = walkSpeed;
        }

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            jumpAudio.Play();
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
        // Both jump branches read the same isGrounded within this call, so at most one of them
        // fires per press.
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded == false && canDoubleJump == true)
        {
            DoubleJump();
        }
        // Sprint starts only on the key-down frame, so a held shift does not resume sprinting
        // after a dash or crouch ends.
        if (Input.GetKeyDown(KeyCode.LeftShift) && dash.isDashing == false && !isCrouched)
        {
            isSprinting = true;
        }
        if(Input.GetKeyUp(KeyCode.LeftShift))
        {
            isSprinting= false;
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            isCrouched = true;
        }
        if(Input.GetKeyUp(KeyCode.C))
        {
            isCrouched = false;
        }
        // This runs after the sprint block and overrides currentPlayerSpeed, so crouchSpeed wins.
        // Velocity was already set at the top from the previous frame's speed, so the change
        // applies one frame later.
        if(isCrouched == true)
        {
            cc.height = crouchHeight;
            currentPlayerSpeed = crouchSpeed;

        }
        if(isCrouched == false)
        {
            cc.height = defheight;
            currentPlayerSpeed = isSprinting ? sprintSpeed : walkSpeed;
        }
    }
    void DoubleJump()
    {
        rb.AddForce(Vector3.up * doubleJumpForce, ForceMode.Impulse);
        canDoubleJump = false;
        doubleJumpAudio.Play();
        StartCoroutine(DoubleJumpCooldown());
    }
    /// <summary>
    /// The delay is in real time and is not reset by landing, so double jump returns
    /// doubleJumpCoolDown seconds after use whether grounded or not.
    /// </summary>
    IEnumerator DoubleJumpCooldown()
    {
        yield return new WaitForSecondsRealtime(doubleJumpCoolDown);
        canDoubleJump = true;
    }
    IEnumerator WaitTime()
    {
        dashText.SetBool("CantDash", true);
        Debug.Log("Pressed");
        yield return new WaitForSecondsRealtime(2f);
        Debug.Log("Wait Done");
        dashText.SetBool("CantDash", false);
    }

}
