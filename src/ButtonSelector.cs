/*
 * Menu navigation driven by input-system callbacks. OnControl moves an index into buttons up or
 * down, and OnSelect invokes the selected button's onClick. Each frame, Update moves selectImage
 * to leftAmount left of the selected button, then skips forward if that button cannot be
 * interacted with.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ButtonSelector : MonoBehaviour
{
    [SerializeField] private float leftAmount = 100;
    [SerializeField] private Button[] buttons;
    [SerializeField] private Image selectImage;

    public int selectedButton;
    private int numOfButtons;
    // Start is called before the first frame update
    private bool inputDown;
    void Start()
    {
        numOfButtons = buttons.Length;
        // Selection starts at index 1, so the array needs at least two buttons.
        selectedButton = 1;
    }

    public void OnControl(InputAction.CallbackContext value)
    {

        // Only the started phase is handled, so holding a direction moves the selection once.
        if (value.started)
        {
            Vector2 arrowValue = value.ReadValue<Vector2>();
            Debug.Log(arrowValue.y);

            // A positive y raises the index and a negative y lowers it. Exact zero changes
            // nothing.
            if (arrowValue.y > 0)
            {
                ChangeButton(true);
            }
            else if (arrowValue.y < 0)
            {
                ChangeButton(false);
            }
        }

    }

    public void OnSelect(InputAction.CallbackContext value)
    {

        Debug.Log("Select");

        if (value.started)
        {
            buttons[selectedButton].onClick.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        ActivateButton();

        // Skips a non-interactable button by moving up one; past the last button it goes back to
        // the first.
        if (!buttons[selectedButton].interactable) 
        {
            Debug.Log("Selected button not interatable");
            selectedButton = (selectedButton + 1) % numOfButtons;
        }
    }

    private void ActivateButton()
    {
        selectImage.transform.position = new Vector2(buttons[selectedButton].transform.position.x - leftAmount, buttons[selectedButton].transform.position.y);
    }

    private void ChangeButton(bool up)
    {
        if (up)
        {
            // Arrow input clamps at both ends (for example, with 3 buttons it stops at 2). Only
            // the non-interactable skip in Update wraps around.
            if (selectedButton < numOfButtons - 1)
            {
                selectedButton += 1;
                if(!inputDown) 
                {
                    inputDown = true;
                }
            }
        }
        else if (!up)
        {
            if (selectedButton > 0)
            {
                selectedButton -= 1;
            }
        }
        else
        {
            inputDown = false;
        }   
    }
}
