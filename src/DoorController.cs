using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject Instructions;
    Animator animator;

    // Read each frame: OnTriggerStay runs on physics steps and would miss a press between them.
    void Update()
    {
        if (animator != null && Input.GetKeyDown(KeyCode.E))
        {
            animator.SetTrigger("OpenClose");
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Reached only when the other collider carries the Door tag.
        if (other.tag == "Door")
        {
            Instructions.SetActive(true);
            animator = other.GetComponentInChildren<Animator>();
        
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Door")
        {
            Instructions.SetActive(false);
            animator = null;
        }
    }
}
