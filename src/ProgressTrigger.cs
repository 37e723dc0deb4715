/*
 * Sends a fixed progress value to the scene's GameStatus the first time a collider tagged player
 * enters this trigger. The triggered flag then blocks every later entry.
 */
using UnityEngine;

public class ProgressTrigger : MonoBehaviour
{
    [SerializeField]
    private int progress;

    private GameStatus gameStatus;

    private bool triggered;

    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player" && triggered == false)
        {
            gameStatus.SetProgress(progress);
            triggered = true;
        }
    }
}
