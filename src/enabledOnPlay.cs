using UnityEngine;

/// <summary>
/// Turns on the assigned SpriteRenderer when play starts, so it can stay hidden in the editor.
/// </summary>
public class enabledOnPlay : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer enableObject;
    // Start is called before the first frame update
    void Start()
    {
        enableObject.enabled = true;
    }
}
