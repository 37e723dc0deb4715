using UnityEngine;

/// <summary>
/// Plays the "Sway" animation when the player walks through.
/// </summary>
public class Brush : MonoBehaviour
{
    private Animation anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player")
        {
            Debug.Log("Swaying");
            anim.Play("Sway");
        }
    }
}
