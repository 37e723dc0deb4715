/*
 * The ending screen. It loads saved data, picks the good sprite only if every cInts flag is true
 * and the bad sprite otherwise, and deletes the save. A coroutine then fades the background from
 * black to white, brings the ending sprites up from black, fades everything back to black and
 * quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoTerminator : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private float fadeInSpeed;
    [SerializeField]
    private float fadeOutSpeed;
    [SerializeField]
    private SpriteRenderer goodSprite;
    [SerializeField]
    private SpriteRenderer badSprite;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = Color.black;
        goodSprite.color = Color.black;
        badSprite.color = Color.black;

        // A GameStatus must exist in the scene, because it is passed to the loader.
        GameData data = SaveSystem.LoadData(FindObjectOfType<GameStatus>());
        bool good = true;
        // An empty cInts array leaves good true, so the good sprite is shown.
        foreach(bool b in data.cInts)
        {
            if (!b)
            {
                good = false;
            }
        }

        if (good)
        {
            goodSprite.enabled = true; 
            badSprite.enabled = false;
        }
        else
        {
            goodSprite.enabled = false;
            badSprite.enabled = true;
        }

        // The save is deleted right after it is read, before any fade begins.
        SaveSystem.DeleteData();
        Debug.Log("Deleting data");

        StartCoroutine(Terminator());
    }

    IEnumerator Terminator()
    {
        yield return new WaitForSeconds(1f);
        while (spriteRenderer.color.r < 1)
        {
            // All three channels start at 0 and change by the same step each frame, so they stay
            // equal and checking r alone is enough. For example, a fadeInSpeed of 0.5 gives a fade
            // of about two seconds.
            spriteRenderer.color = new Color(spriteRenderer.color.r + fadeInSpeed * Time.deltaTime, spriteRenderer.color.b + fadeInSpeed * Time.deltaTime, spriteRenderer.color.g + fadeInSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);

        // Both sprites start black and step together, so they finish together, including the
        // disabled one.
        while (goodSprite.color.r < 1 && badSprite.color.r < 1)
        {
            goodSprite.color = new Color(goodSprite.color.r + fadeInSpeed * Time.deltaTime, goodSprite.color.b + fadeInSpeed * Time.deltaTime, goodSprite.color.g + fadeInSpeed * Time.deltaTime);
            badSprite.color = new Color(badSprite.color.r + fadeInSpeed * Time.deltaTime, badSprite.color.b + fadeInSpeed * Time.deltaTime, badSprite.color.g + fadeInSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);

        // The ending sprites darken at fadeInSpeed while the background uses fadeOutSpeed. Only
        // the background ends the loop.
        while(spriteRenderer.color.r > 0)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r - fadeOutSpeed * Time.deltaTime, spriteRenderer.color.b - fadeOutSpeed * Time.deltaTime, spriteRenderer.color.g - fadeOutSpeed * Time.deltaTime);
            goodSprite.color = new Color(goodSprite.color.r - fadeInSpeed * Time.deltaTime, goodSprite.color.b - fadeInSpeed * Time.deltaTime, goodSprite.color.g - fadeInSpeed * Time.deltaTime);
            badSprite.color = new Color(badSprite.color.r - fadeInSpeed * Time.deltaTime, badSprite.color.b - fadeInSpeed * Time.deltaTime, badSprite.color.g - fadeInSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);
        // Application.Quit does nothing inside the editor, and the log line runs in either case.
        Application.Quit();
        Debug.Log("Application was quit");
    }
}
