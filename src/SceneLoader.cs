/*
 * Public scene switches for buttons and other scripts, each loading a scene by name; QuitGame
 * closes the built application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void TerminateDemo()
    {
        SceneManager.LoadScene("Carrier");
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void LoadSelect()
    {
        SceneManager.LoadScene("Game Select");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
