using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Continue is only clickable when a save file exists.
/// </summary>
public class ContinueButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SaveSystem.fileExists())
        {
            gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
