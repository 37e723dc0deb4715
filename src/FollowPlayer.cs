/*
 * Moves the camera in FixedUpdate in one of two modes, switched through SetFollow and SetTarget.
 * While follow is true it chases the player, keeping targetPos.z as its depth. Otherwise it glides
 * to targetPos and stops there.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [SerializeField]
    private float minSpeed = 1;
    [SerializeField]
    private Launcher player;
    private float speed;
    private float initialDistance;
    public Vector3 targetPos;
    public bool follow;

    // Start is called before the first frame update
    void Start()
    {
        if (!player)
        {
            player = FindObjectOfType<Launcher>();
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Follow();
        GoToTarget();
    }
    void Follow()
    {
        if (follow)
        {
            float distance = Vector2.Distance(transform.position, player.transform.position);

            // Speed grows with the square of the distance. For example, at distance 3 with
            // minSpeed 1 it is 3*3+1 = 10 units per second.
            speed = (distance * distance) + minSpeed;
            // Adding (0, 0, targetPos.z) to the player's position keeps the camera offset in depth
            // from the player.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position + new Vector3(0, 0, targetPos.z), speed * Time.deltaTime);
        }
    }

    void GoToTarget()
    {
        if (transform.position != targetPos && !follow)
        {
            // Vector2.Distance ignores z, so when only depth differs the speed falls to minSpeed.
            float distance = Vector2.Distance(transform.position, targetPos);

            // Here speed is linear. For example, at distance 5 with minSpeed 1 it is 5*2+1 = 11
            // units per second.
            float computeSpeed = (distance * 2) + minSpeed;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, computeSpeed * Time.deltaTime);
        }
    }

    public void SetTarget(Vector3 newPos, float s)
    {
        speed = s;
        targetPos = newPos;
        initialDistance = Vector3.Distance(transform.position, targetPos);
    }

    public void SetFollow(bool f)
    {
        follow = f;
    }
}
