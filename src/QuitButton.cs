using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handler that returns to the game select scene through the scene's SceneLoader.
/// </summary>
public class QuitButton : MonoBehaviour
{
    private SceneLoader sceneLoader;

    // Start is called before the first frame update
    void Start()
    {
        sceneLoader = FindObjectOfType<SceneLoader>();
    }

    public void Quit()
    {
        sceneLoader.LoadSelect();
    }
}
