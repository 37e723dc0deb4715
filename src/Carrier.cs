/*
 * Ties a character to GameStatus entry cInt. finishTalking shows the body, sets the animator's
 * doneTalking bool and records the interaction. SetInted reads the recorded flag back: once it is
 * set, the object is hidden and its child DialogueManager's Post actions run again.
 */
using UnityEngine;

public class Carrier : MonoBehaviour
{
    [SerializeField]
    private GameStatus gameStatus;
    private Animator animator;

    [SerializeField]
    private GameObject body;


    [SerializeField]
    private int cInt;

    public bool cInted;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void finishTalking()
    {
        body.SetActive(true);
        animator.SetBool("doneTalking", true);
        gameStatus.cInted(cInt);
    }

    public void EndDemo()
    {
        FindObjectOfType<SceneLoader>().TerminateDemo();
    }

    public void SetInted()
    {
        cInted = gameStatus.GetCInted(cInt);
        Debug.Log(gameObject.name + " has been interacted with: " + cInted);

        if (cInted)
        {
            gameObject.SetActive(false);
            // Passing true lets GetComponentInChildren find the DialogueManager even though this
            // object was just deactivated.
            gameObject.GetComponentInChildren<DialogueManager>(true).Post();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
