/*
 * On the first entry by an object tagged "player", this performs the single action its type
 * selects, then ignores all later entries.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    [SerializeField]
    private int type;
    //0 for dialogue
    //1 for prefab
    //2 for animator

    [Header("Type 0")]
    [SerializeField]
    private DialogueManager dialogueManager;

    [Header("Type 1")]
    [SerializeField]
    private GameObject prefab;

    [Header("Type 2")]
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private string animatorBool;


    private bool triggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player" && !triggered)
        {
            if (type == 0)
            {
                dialogueManager.StartDialogue();
            }

            if (type == 1)
            {
                // The prefab is spawned as a child of this trigger, so it moves with the trigger
                // and is destroyed with it.
                Instantiate(prefab, transform);
            }

            if (type == 2)
            {
                animator.SetBool(animatorBool, true);
            }
            // The flag is set whatever the type is, so a type outside 0 to 2 uses up the trigger
            // with no effect.
            triggered = true;
        }

    }
}
