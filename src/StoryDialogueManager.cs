/*
 * Plays a sequence of sentences, each with the frame sprite of the same index fading in behind it,
 * then loads the game select scene. Type writes one sentence letter by letter, holds it, fades the
 * frame to black and calls NextSentence. NextSentence either types the next sentence or starts the
 * ending. Skipping jumps straight to the ending, and frames needs at least as many entries as
 * sentences.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class StoryDialogueManager : MonoBehaviour
{
    [SerializeField]
    private float typeSpeed = 0.02f;
    [SerializeField]
    private float waitTime = 1f;

    [SerializeField]
    public TextMeshProUGUI DisplayText;

    [SerializeField]
    public string[] sentences;

    [SerializeField]
    private Image frame;
    [SerializeField]
    private Sprite[] frames;
    int index;

    public GameObject TextCanvas;


    // Start is called before the first frame update
    void Start()
    {
        TextCanvas.SetActive(false);
        // A zero-length fade turns the frame black at once, so the first frame fades in from
        // black.
        frame.CrossFadeColor(Color.black, 0f, false, false);
        StartDialogue();
    }

    public void StartDialogue()
    {
        StartCoroutine(Type());
    }

    /// <summary>
    /// Skip and OnSkip stop the typing, and an ending already under way, before the ending starts.
    /// </summary>
    public void Skip()
    {
        StopAllCoroutines();
        StartCoroutine(EndStoryDialogue());
    }

    public void OnSkip(InputAction.CallbackContext value)
    {
        if(value.started)
            Skip();
    }

    private IEnumerator StartNextScentence()
    {
        yield return new WaitForSeconds(waitTime);
        NextSentence();
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        frame.sprite = frames[index];
        frame.CrossFadeColor(Color.white, 1f, false, false);
        // Letters are appended, and only NextSentence clears the box. The first sentence is
        // therefore added to whatever text the box starts with.
        foreach (char letter in sentences[index].ToCharArray())
        {
            DisplayText.text += letter;
            yield return new WaitForSeconds(typeSpeed);
        }

        // After the sentence is held for waitTime, the one-second fade to black and the one-second
        // wait keep the frame dark before the next sprite is set.
        yield return new WaitForSeconds(waitTime);
        frame.CrossFadeColor(Color.black, 1f, false, false);
        yield return new WaitForSeconds(1f);
        NextSentence();
    }

    public void NextSentence()
    {
        if(index < sentences.Length - 1)
        {
            index++;
            DisplayText.text = "";
            StartCoroutine(Type());
        }
        else
        {
            StartCoroutine(EndStoryDialogue());
        }
    }
    IEnumerator EndStoryDialogue()
    {
        DisplayText.CrossFadeColor(Color.black, 2f, false, false);
        yield return new WaitForSeconds(2f);
        FindObjectOfType<SceneLoader>().LoadSelect();
        TextCanvas.SetActive(false);
    }
}
