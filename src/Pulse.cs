/*
 * Makes a light flare at random intervals. A coroutine waits a random time, raises the intensity
 * to maxIntensity, lowers it to minIntensity, then starts a fresh copy of itself and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulse : MonoBehaviour
{
    [SerializeField]
    private float minWaitTime = 1f;

    [SerializeField]
    private float maxWaitTime = 10f;

    [SerializeField]
    private float minIntensity = 1f;

    [SerializeField]
    private float maxIntensity = 3f;

    [SerializeField]
    private float pulseInSpeed = 1f;

    [SerializeField]
    private float pulseOutSpeed = 0.5f;

    [SerializeField]
    private Light light;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LightPulse());

    }

    IEnumerator LightPulse()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));

        // Intensity rises by pulseInSpeed per second, in one step per frame, so the default 1 to 3
        // takes about two seconds. The test runs after each step, so the value can end slightly
        // past the limit.
        while (light.intensity < maxIntensity)
        {
            light.intensity += pulseInSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        while (light.intensity > minIntensity)
        {
            light.intensity -= pulseOutSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Each new cycle draws a new random wait.
        StartCoroutine(LightPulse());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
