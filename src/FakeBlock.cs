using UnityEngine;

/// <summary>
/// Block that becomes transparent as the player gets near.
/// </summary>
public class FakeBlock : MonoBehaviour
{
    private float distance;
    private SpriteRenderer renderer;
    private Launcher launcher;
    private Collider2D collider;


    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        launcher = FindObjectOfType<Launcher>();
        collider = GetComponent<Collider2D>();
        distance = renderer.size.x; 
    }

    // Update is called once per frame
    void Update()
    {
        float computeDistance = Vector2.Distance(launcher.transform.position, collider.ClosestPoint(launcher.transform.position));
        // Alpha is zero within 1 unit, then rises with distance; with width 2, alpha reaches 1 at
        // distance 3.
        renderer.color = new Color(1, 1, 1, (computeDistance - 1) / distance);
    }
}
