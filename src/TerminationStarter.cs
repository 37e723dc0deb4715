/*
 * When a player-tagged collider enters, saves the game and runs DarknessFilter's fade on this
 * component.
 */
using UnityEngine;

public class TerminationStarter : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player")
        {
            FindObjectOfType<GameStatus>().Save();
            StartCoroutine(FindObjectOfType<DarknessFilter>().FadeIn());
        }
    }
}
