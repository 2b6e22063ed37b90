/*
 * Turns mouse movement into first-person look. Yaw rotates this object about the world up axis,
 * pitch tilts playerCam locally, and the cursor is locked and hidden at start.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public Transform playerCam;
    public Transform lookDir;
    public Vector2 sens;
    Vector2 xyRotation;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawLine(playerCam.localPosition, lookDir.localPosition, Color.green, 0.2f);
        #region Line
        Vector2 lookInput = new Vector2
        {
            x = Input.GetAxis("Mouse X"),
            y = Input.GetAxis("Mouse Y")
        };
        xyRotation.x -= lookInput.y * sens.y;
        xyRotation.y += lookInput.x * sens.x;
        // Pitch is clamped to plus or minus 90 degrees so the view cannot flip past straight up or
        // down; yaw grows unbounded.
        xyRotation.x = Mathf.Clamp(xyRotation.x, -90f, 90f);
        transform.eulerAngles = new Vector3(0, xyRotation.y, 0);
        playerCam.localEulerAngles = new Vector3(xyRotation.x, 0, 0);
        #endregion
    }

}
