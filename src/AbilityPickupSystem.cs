/*
 * Grants the Dash ability when an object carrying RBMovement enters this trigger, plays the pickup
 * and fade animations, then destroys the pickup after textScreenTime real seconds. canPickup
 * starts true and turns false on the first such entry, so the grant happens once. A separate
 * animator shows a can't-pickup message whenever Dash is enabled and canPickup is false; it is
 * cleared on exit or after the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (SphereCollider))]
public class AbilityPickupSystem : MonoBehaviour
{
    public Collider pickupRange;
    public GameObject abilitySphere;
    public Dash dashAbility;
    public Animator pickupText;
    public Animator cantPickup;
    public Animator fadeOut;
    public float textScreenTime = 1.5f;
    public bool canPickup;
    private void Start()
    {
        canPickup = true;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<RBMovement>())
        {
            if (dashAbility.enabled == false && canPickup == true)
            {
                dashAbility.enabled = true;
            }
            canPickup = false;
            pickupText.SetBool("Pickup", true);
            fadeOut.SetBool("Destroy", true);
            StartCoroutine(DestroyTimer());
        }
        if (dashAbility.enabled == true && canPickup == false)
        {
            cantPickup.SetBool("EnterExit", true);
            StartCoroutine(WaitTime());
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (dashAbility.enabled == true)
        {
            cantPickup.SetBool("EnterExit", false);
        }
    }
    IEnumerator WaitTime()
    {
        yield return new WaitForSecondsRealtime(textScreenTime);
        cantPickup.SetBool("EnterExit", false);
    }
    IEnumerator DestroyTimer()
    {
        // The wait uses real time, so it still ends when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(textScreenTime);
        pickupText.SetBool("Pickup", false);
        Destroy(gameObject);
    }
}
