/*
 * Makes a door nearly immovable when locked by setting its Rigidbody2D mass to 9999, and light at
 * 0.1 when unlocked. Start locks it.
 */
using UnityEngine;

public class LockerDoor : MonoBehaviour
{
    [SerializeField]
    float closedAngle;

    Rigidbody2D rb;
    Transform originalTransform;

    public bool locked = true;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        setLock(true);
    }
    public void setLock(bool l)
    {
        locked = l;
        if (!locked)
        {
            rb.mass = 0.1f;
        }
        else
        {
            rb.mass = 9999f;
        }
    }
}
