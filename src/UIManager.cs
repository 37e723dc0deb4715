/*
 * Toggles a pause menu and a debug panel from input actions. The jumps and falls counts are
 * refreshed from GameStatus each time a panel opens.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class UIManager : MonoBehaviour
{
    

    private GameStatus gameStatus;

    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private GameObject debug;

    [SerializeField]
    TextMeshProUGUI jumpsText;

    [SerializeField]
    TextMeshProUGUI fallsText;

    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        menu.SetActive(false);
        debug.SetActive(false);
    }

    public void OnPause(InputAction.CallbackContext value)
    {
        // Acting only in the started phase gives one toggle per press.
        if(value.started)
            ToggleUI(menu);
    }

    public void OnDebug(InputAction.CallbackContext value)
    {
        if(value.started)
            ToggleUI(debug);
    }

    /// <summary>
    /// Only the menu pauses the game: timeScale is set to 0 when it opens and back to 1 when it
    /// closes. The debug panel leaves time alone.
    /// </summary>
    private void ToggleUI(GameObject ui)
    {
        if (ui.activeSelf)
        {
            ui.SetActive(false);
            

            if (ui == menu)
                Time.timeScale = 1f;
        }
        else
        {
            
            // The counts are written before the panel is shown, so it opens with current values.
            UpdateStatsText();
            ui.SetActive(true);
            

            if (ui == menu)
                Time.timeScale = 0f;
        }
    }

    private void UpdateStatsText()
    {
        jumpsText.text = gameStatus.jumps.ToString() + " Jumps";
        fallsText.text = gameStatus.falls.ToString() + " Falls";
    }
}
