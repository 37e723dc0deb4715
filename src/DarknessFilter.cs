/*
 * Starts the sprite fully opaque and fades it out at 0.25 alpha per second, about four seconds in
 * all. FadeIn reverses this and then ends the demo through SceneLoader. The fading flag makes
 * either fade wait, frame by frame, until any fade already running has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarknessFilter : MonoBehaviour
{
    private SpriteRenderer sr;
    private bool fading;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, 1);
        StartCoroutine(FadeOut());
   
    }

    IEnumerator FadeOut()
    {

        while (fading)
        {
            yield return new WaitForEndOfFrame();
        }
        fading = true;

        // Alpha can step just below zero on the last frame, and the loop stops as soon as it is
        // not above zero.
        while (sr.color.a > 0)
        {
            sr.color = new Color(1, 1, 1, sr.color.a - 0.25f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        fading = false;
    }

    /// <summary>
    /// Being an iterator, calling FadeIn alone runs nothing. A caller must pass it to
    /// StartCoroutine.
    /// </summary>
    public IEnumerator FadeIn()
    {
        while (fading)
        {
            yield return new WaitForEndOfFrame();
        }
        fading = true;

        while (sr.color.a < 1)
        {
            sr.color = new Color(1, 1, 1, sr.color.a + 0.25f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        FindObjectOfType<SceneLoader>().TerminateDemo();
        fading = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
