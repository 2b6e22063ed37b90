using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject Instructions;

    private void OnTriggerStay(Collider other)
    {
        // Reached only when the other collider carries the Door tag.
        if (other.tag == "Door")
        {
            Instructions.SetActive(true);
            // Key-down is checked in OnTriggerStay, which runs on physics steps, so a press
            // between steps can be missed.
            Animator animator = other.GetComponentInChildren<Animator>();
            if (Input.GetKeyDown(KeyCode.E))
            {
                animator.SetTrigger("OpenClose");
            }
        
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Door")
        {
            Instructions.SetActive(false);
        }
    }
}
