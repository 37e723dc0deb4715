/*
 * A debug overlay. Each frame it copies the Launcher's raw jump, grab, ungrab and movement inputs
 * onto five images, drawing an image at 0.75 alpha while its input is active and 0.25 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlDebug : MonoBehaviour
{
    private Color offColor = new Color(1, 1, 1, 0.25f);  
    private Color onColor = new Color(1, 1, 1, 0.75f);

    private Launcher player;
    [SerializeField]
    private Image z;
    [SerializeField]
    private Image x;
    [SerializeField]
    private Image c;
    [SerializeField]
    private Image left;
    [SerializeField]
    private Image right;

    // Start is called before the first frame update
    void Awake()
    {
        // Looked up in Awake so the reference exists before the first Update. A Launcher must be
        // in the scene.
        player = FindObjectOfType<Launcher>();
    }

    // Update is called once per frame
    void Update()
    {
        if (player.rawJump)
        {
            z.color = onColor;
        }
        else
        {
            z.color = offColor;
        }

        if (player.rawGrab)
        {
            x.color = onColor;
        }
        else
        {
            x.color = offColor;
        }

        if (player.rawUngrab)
        {
            c.color = onColor;
        }
        else
        {
            c.color = offColor;
        }

        // The sign of the movement value chooses the arrow. A value of exactly zero dims both.
        if (player.rawInputMovement > 0)
        {
            right.color = onColor;
        }
        else
        {
            right.color = offColor;
        }

        if (player.rawInputMovement < 0)
        {
            left.color = onColor;
        }
        else
        {
            left.color = offColor;
        }
    }
}
