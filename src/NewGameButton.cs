/*
 * Starts a new game by deleting saved data through SaveSystem.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
    public void NewGame()
    {
        SaveSystem.DeleteData();
    }
}
