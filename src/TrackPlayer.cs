/*
 * Moves an eyes object around a center point, set in this object's local space, so it looks toward
 * the player. The eyes are taken from the Launcher when no player is assigned. Inside
 * distanceThreshold, a nearer player gives a smaller offset; beyond it, the eyes rest at the full
 * eyeRadius.
 */
using UnityEngine;

public class TrackPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject eyes;

    [SerializeField]
    private Vector3 eyeCenterPos;
    [SerializeField]
    private float eyeRadius;

    [SerializeField]
    private float distanceThreshold = 10f;

    [SerializeField]
    private GameObject player;

    private float angleToPlayer;
    private float distanceToPlayer;
    private Vector3 eyeTargetPos;

    void Start()
    {
        eyes.transform.position = transform.TransformPoint(eyeCenterPos);
        if (!player)
            player = FindObjectOfType<Launcher>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        distanceToPlayer = Vector2.Distance(eyes.transform.position, player.transform.position);

        if (distanceToPlayer<distanceThreshold)
        {
            angleToPlayer = Mathf.Atan2(player.transform.position.y - eyes.transform.position.y, player.transform.position.x - eyes.transform.position.x);
            // The offset is eyeRadius times distance over the threshold, along the angle to the
            // player. For example, radius 0.5, threshold 10 and distance 4 give 0.2.
            eyeTargetPos = new Vector3(transform.TransformPoint(eyeCenterPos).x + eyeRadius * Mathf.Cos(angleToPlayer)*distanceToPlayer/distanceThreshold, transform.TransformPoint(eyeCenterPos).y + eyeRadius * Mathf.Sin(angleToPlayer) * distanceToPlayer / distanceThreshold, transform.TransformPoint(eyeCenterPos).z);
            
        }
        else
        {
            // Out of range, angleToPlayer keeps its last value. Until the player first comes in
            // range that value is 0, so the eyes point along +X.
            eyeTargetPos = new Vector3(transform.TransformPoint(eyeCenterPos).x + eyeRadius * Mathf.Cos(angleToPlayer), transform.TransformPoint(eyeCenterPos).y + eyeRadius * Mathf.Sin(angleToPlayer), transform.TransformPoint(eyeCenterPos).z);
            
        }
        // The eyes move toward the target at 1 unit per second rather than jumping.
        eyes.transform.position = Vector3.MoveTowards(eyes.transform.position, eyeTargetPos, 1f * Time.deltaTime);

        

    }
}
