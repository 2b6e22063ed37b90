using UnityEngine;

[RequireComponent(typeof(RBMovement))]
[RequireComponent(typeof(Dash))]
public class RB_Crouching : MonoBehaviour
{
    public GameObject player;
    public Dash dash;
    public RBMovement rbM;
    void Start()
    {
        rbM = player.GetComponent<RBMovement>();
        dash = GetComponent<Dash>();
    }

    // Update is called once per frame
    void Update()
    {
        // This sets the same crouch flag RBMovement also sets from C.
        if (Input.GetKeyDown(KeyCode.C))
        {
            rbM.isCrouched = true;
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            rbM.isCrouched = false;
        }
    }
}
