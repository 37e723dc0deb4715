using UnityEngine;

/// <summary>
/// One of the player's two hands. Each frame it finds the wall body within grabRadius of the hand;
/// Launcher grabs it, sets grabbing and drives the joints. The hand's gait shows on its Animator.
/// </summary>
public class Grabber : MonoBehaviour
{
    public GameObject hand;
    public Collider2D collider;
    public HingeJoint2D grabJoint;
    public FixedJoint2D grabFixedJoint;
    public Rigidbody2D rb;

    public float grabRadius;
    // grabRadius as the scene set it; a latch widens grabRadius and an ungrab puts this back.
    public float originalGrabRadius;
    public bool grabbing;

    public Rigidbody2D collidingWall;
    public bool collidingWithWall;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        originalGrabRadius = grabRadius;
    }

    // Update is called once per frame
    void Update()
    {
        // The same layers as Launcher's casts: 10 and 11.
        int layerMask = (1 << 10) | (1 << 11);
        Collider2D wall = Physics2D.OverlapCircle(hand.transform.position, grabRadius, layerMask);
        collidingWall = wall ? wall.attachedRigidbody : null;
        collidingWithWall = collidingWall != null;
    }

    public void Walk(bool right)
    {
        animator.SetBool("walking", true);
        animator.SetBool("right", right);
    }

    public void StopWalking()
    {
        animator.SetBool("walking", false);
    }

    public void Jump()
    {
        animator.SetTrigger("jump");
    }
}
