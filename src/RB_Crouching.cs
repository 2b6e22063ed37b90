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
        // These lookups store into locals, so the dash and rbM fields keep their Inspector values.
        RBMovement playScript = (RBMovement)player.GetComponent(typeof(RBMovement));
        Dash dash = (Dash)this.GetComponent(typeof(Dash));
    }

    // Update is called once per frame
    void Update()
    {
        // rbM must be assigned in the Inspector; this sets the same crouch flag RBMovement also
        // sets from C.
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
