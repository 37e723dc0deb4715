/*
 * Fades this sprite in as the Launcher nears this object, measuring each frame from the Launcher
 * to the nearest point of this collider.
 */
using UnityEngine;

public class ProximityShow : MonoBehaviour
{
    [SerializeField]
    private float distance;

    private SpriteRenderer renderer;
    private Launcher launcher;
    private Collider2D collider;

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        launcher = FindObjectOfType<Launcher>();
        collider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector2.Distance(launcher.transform.position, collider.ClosestPoint(launcher.transform.position));
        // Alpha is (distance - dist) / distance. With distance 4, dist 1 gives 0.75, dist 0 gives
        // 1, and dist 4 or more gives 0 or below.
        renderer.color = new Color(1f, 1f, 1f, (-dist + distance) / distance);
    }
}
