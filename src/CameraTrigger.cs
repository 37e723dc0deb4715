/*
 * When an object tagged "player" enters, this trigger switches the shared FollowPlayer camera
 * between chasing the player and moving to a fixed point. It hands camPos and followSpeed over as
 * the new target either way.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    [SerializeField]
    private Vector3 camPos;
    [SerializeField]
    private float followSpeed = 1;
    [SerializeField]
    private bool follow;

    private FollowPlayer followPlayer;

    // Start is called before the first frame update
    void Start()
    {
        followPlayer = FindObjectOfType<FollowPlayer>();
    }

    public Vector3 GetCamPos()
    {
        return camPos;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player")
        {

            if (follow)
            {
                followPlayer.SetFollow(true);
            }
            else
            {
                followPlayer.SetFollow(false);
            }

            // The target is set even in follow mode, because FollowPlayer.Follow uses targetPos.z
            // as the camera's depth.
            followPlayer.SetTarget(camPos, followSpeed);
            Debug.Log(name + " triggered by " + collision.name);
        }
    }
}
