/*
 * Makes the pulser transform breathe. It grows all three scale axes at pulseOutSpeed per second
 * until X reaches maxScale, shrinks them at pulseBackSpeed until X drops to minScale, then
 * restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScalePulser : MonoBehaviour
{
    [SerializeField]
    private float minScale = 1f;

    [SerializeField]
    private float maxScale = 2f;

    [SerializeField]
    private Transform pulserTransform;

    [SerializeField]
    private float pulseOutSpeed;

    [SerializeField]
    private float pulseBackSpeed;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Pulse());
    }

    IEnumerator Pulse()
    {

        // Only X is tested, and Y and Z change by the same amounts. At speed 2, growing from 1 to
        // 2 takes about half a second.
        while(pulserTransform.localScale.x < maxScale)
        {
            pulserTransform.localScale += new Vector3(pulseOutSpeed, pulseOutSpeed, pulseOutSpeed) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        while (pulserTransform.localScale.x > minScale)
        {
            pulserTransform.localScale -= new Vector3(pulseBackSpeed, pulseBackSpeed, pulseBackSpeed) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(Pulse());
    }
}
