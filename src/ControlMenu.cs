using UnityEngine;

/// <summary>
/// Pauses the game while this component is enabled and resumes it when disabled.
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
        // Update only runs while enabled, so this branch always pauses; OnDisable restores
        // timeScale.
        if (enabled)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    void OnDisable()
    {
        Time.timeScale = 1f;
    }
}
