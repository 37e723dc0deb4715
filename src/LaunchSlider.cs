/*
 * Drives an aiming gauge. Each frame it turns the object by horizontal input and sweeps the
 * attached Slider back and forth between its minimum and maximum. A full Fire1 press sets the
 * Launcher's launching flag. Start and ChangeMaxSpot both reset rotation to zero and put the
 * maxSpot marker at maxHitValue * 80 local units up, which is 80 with maxHitValue set to 1. The
 * Slider is fetched on every Oscillate call, so the object must carry one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchSlider : MonoBehaviour
{
    [SerializeField]
    GameObject player;
    [SerializeField]
    GameObject maxSpot;
    [SerializeField]
    float rotateSpeed;

    public float maxHitValue = 0.5f;

    float sliderSpeed = 1f;

    bool oscillating = true;
    bool direction = true;
    void Start()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        oscillating = true;
        maxHitValue = 1f;
        maxSpot.transform.localPosition = new Vector2(0f, maxHitValue * 80f);

    }


    void Update()
    {
        Rotate();
        Oscillate();
        Fire();
    }
    void Rotate()
    {
        // The negated axis makes right input turn clockwise, and deltaTime makes rotateSpeed
        // degrees per second.
        transform.Rotate(0f, 0f, -Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime, Space.Self);
    }
    void Fire()
    {
        // Only an axis value of exactly 1 counts, and every held frame repeats the reset.
        if (Input.GetAxis("Fire1") == 1f)
        {
            FindObjectOfType<Launcher>().launching = true;
            ChangeMaxSpot();
        }
    }

    void ChangeMaxSpot()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        maxHitValue = 1f;
        maxSpot.transform.localPosition = new Vector2(0f, maxHitValue * 80f);
    }

    void Oscillate()
    {
        Slider slider = GetComponent<Slider>();
        if (oscillating)
        {
            if (direction == true)
            {
                if (slider.value < slider.maxValue)
                {
                    slider.value += sliderSpeed * Time.deltaTime;
                }
                else
                {
                    direction = false;
                }
            }
            // This is not an else: when the upward sweep flips at the maximum, the downward branch
            // runs in the same frame. With sliderSpeed 1, a 0 to 1 slider takes one second each
            // way.
            if (direction == false)
            {
                if (slider.value > slider.minValue)
                {
                    slider.value -= sliderSpeed * Time.deltaTime;
                }
                else
                {
                    direction = true;
                }
            }
        }
    }
}
