/*
 * Swings the object around the hinge point about Z, each frame, toward openAngle while open is set
 * and toward closedAngle otherwise. OpenDoor and CloseDoor only change the flag; Update does the
 * moving.
 */
using UnityEngine;

public class SwingingDoor : MonoBehaviour
{
    [SerializeField]
    private Transform hinge;

    [SerializeField]
    private float openSpeed;
    [SerializeField]
    private float closeSpeed;

    [SerializeField]
    private float openAngle;
    [SerializeField]
    private float closedAngle;

    public bool open;

    private Rigidbody2D rigidBod;

    // Start is called before the first frame update
    void Start()
    {
        rigidBod = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            // Once Euler Z, which Unity reports in 0 to 360, is within 1 degree of the target, it
            // snaps there. Each frame's step (speed times deltaTime) must stay under the 2-degree
            // window; for example, 90 degrees per second at 0.02 s gives 1.8.
            if (transform.eulerAngles.z < openAngle + 1f && transform.eulerAngles.z > openAngle - 1f)
            {
                if (transform.eulerAngles.z != openAngle)
                {
                    transform.eulerAngles = new Vector3(0f, 0f, openAngle);
                }
            }
            else
            {
                // Direction comes only from the sign of openSpeed, and closeSpeed below, not from
                // where the target lies.
                transform.RotateAround(hinge.position, Vector3.forward, openSpeed * Time.deltaTime);
            }
        }

        if (!open)
        {
            if (transform.eulerAngles.z < closedAngle + 1f && transform.eulerAngles.z > closedAngle - 1f)
            {
                
                transform.eulerAngles = new Vector3(0f, 0f, closedAngle);
                
            }
            else
            {
                transform.RotateAround(hinge.position, Vector3.forward, closeSpeed * Time.deltaTime);
                
            }
        }
    }
    public void OpenDoor()
    {
        if (!open)
        {
            open = true;
            Debug.Log("Opening " + name);
        }
    }

    public void CloseDoor()
    {
        open = false;
        Debug.Log("Close " + name);
    }
}
