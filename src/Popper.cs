/*
 * Drives the animator's playerNear flag: it is cleared at start, set when any 2D collider enters
 * this trigger, and cleared when one leaves.
 */
using UnityEngine;

public class Popper : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator.SetBool("playerNear", false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        animator.SetBool("playerNear", true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        animator.SetBool("playerNear", false);
    }
}
