/*
 * Applies a forward impulse dash when G is pressed and canDash is set, then uses isDashing each
 * frame to decide whether RBMovement is enabled and which field of view the camera eases toward.
 * Update counts cooldownTimer down for the on-screen text. The Cooldown coroutine clears isDashing
 * and later restores canDash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class Dash : MonoBehaviour
{
    [Header ("Required")]
    public Rigidbody rb;
    public RBMovement rbM;
    public AudioSource dashWoosh;
    public Dash dash;
    public Animator cantDash;
    [Header("Dash Settings")]
    public float dashForce;
    public bool canDash;
    public bool isDashing;
    [Header("FOV Settings")]
    public float dashFOV = 120;
    [Header("Lerp From Default to Dash")]
    public float lerpTime;
    public float cooldownTimer;
    [Header("Dash Cooldown")]
    public float cooldownTime = 2;
    public TMP_Text cooldownTimerText;
    public float stopDashing;

   void Start()
    {
        canDash = true;
        rbM = GetComponentInParent<RBMovement>();
    }
    void ApplyCooldown()
    {
        // The clamp holds the timer at 0 between dashes instead of letting it go negative.
        cooldownTimer = Mathf.Clamp(cooldownTimer - Time.deltaTime, 0, cooldownTime);
    }
    private void Update()
    {
        ApplyCooldown();
        cooldownTimerText.SetText("Dash Cooldown:" + cooldownTimer.ToString("0.0"), true);
        if (Input.GetKeyDown(KeyCode.G) && canDash == true)
        {
            canDash = false;
            isDashing = true;
            cooldownTimer = cooldownTime;
            rb.AddForce(transform.forward.normalized * dashForce, ForceMode.Impulse);
            dashWoosh.Play();
            StartCoroutine(Cooldown());
        }
        if (isDashing == true)
        {
            // RBMovement is switched off while dashing because its MovePlayer overwrites
            // horizontal velocity every frame, which would cancel the impulse.
            rbM.enabled = false;
            // Each frame moves a fraction of the remaining gap; with lerpTime 5 at 60 fps, about
            // 8% of the gap closes per frame.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, dashFOV, lerpTime * Time.deltaTime);
        }
        if (isDashing == false)
        {
            rbM.enabled = true;
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, rbM.isSprinting ? rbM.sprintFOV : rbM.defFOV, lerpTime * Time.deltaTime);
        }
    }
    IEnumerator Cooldown()
    {
        // isDashing clears after stopDashing seconds; canDash returns once what is left of
        // cooldownTimer has run down, cooldownTime after the dash.
        yield return new WaitForSecondsRealtime(stopDashing);
        isDashing = false;
        yield return new WaitForSecondsRealtime(cooldownTimer);
        canDash = true;
    }
}
