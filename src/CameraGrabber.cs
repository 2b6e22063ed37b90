using UnityEngine;

public class CameraGrabber : MonoBehaviour
{
    public GameObject camLocation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies position only; rotation is left to other scripts.
        transform.position = camLocation.transform.position;
    }
}
