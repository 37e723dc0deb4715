using UnityEngine;

/// <summary>
/// Pauses the game while this component is enabled.
/// </summary>
public class ControlMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update only runs while enabled, so this branch always pauses; timeScale is never
        // restored here.
        if (enabled)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
}
