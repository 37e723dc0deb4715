/*
 * Shows a scripted conversation. StartDialogue types sentences[index] into DisplayText one
 * character every typeSpeed seconds. When Update sees the full sentence on screen, AutoContinue
 * waits waitTime and calls NextSentence, which either types the next sentence or hides the canvas
 * and runs Post. Post fires scene actions chosen by the post string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueManager : MonoBehaviour
{

    public TextMeshProUGUI DisplayText;
    private int index;

    public string[] sentences;

    public GameObject TextCanvas;

    [SerializeField]
    private string post;
    [SerializeField]
    private GameObject[] postObject;

    [SerializeField]
    private float typeSpeed = 0.02f;
    [SerializeField]
    private float waitTime = 2f;
    private bool waiting; 

    void Start()
    {
        TextCanvas.SetActive(false);
    }

    public void StartDialogue()
    {
        StartCoroutine(Type());
    }

    private void Update()
    {
        // This check runs every frame from the start, so sentences must not be empty. The waiting
        // flag stops a second AutoContinue from starting during the wait.
        if(DisplayText.text == sentences[index])
        {
            if (!waiting)
            {
                StartCoroutine(AutoContinue());
            }
        }

    }

    IEnumerator AutoContinue()
    {
        waiting = true;
        yield return new WaitForSeconds(waitTime);
        NextSentence();
        waiting = false;
    }

    IEnumerator Type()
    {

        TextCanvas.SetActive(true);
        // Letters are appended to the existing text, so DisplayText must be empty when typing
        // begins, or the full-sentence match in Update never happens.
        foreach(char letter in sentences[index].ToCharArray())
        {
            DisplayText.text += letter;
            yield return new WaitForSeconds(typeSpeed);
        }
    }

    public void NextSentence()
    {
        // On the last sentence the text clears, the canvas hides and Post runs once instead of
        // advancing.
        if (index < sentences.Length - 1)
        {
            index++;
            DisplayText.text = "";
            StartCoroutine(Type());
        }
        else
        {
            DisplayText.text = "";
            TextCanvas.SetActive(false);

            Post();
        }
    }

    public void Post()
    {
        // "carrier0" finishes the carrier in postObject[0] and opens the door in postObject[1].
        // "carrier1" only finishes the carrier, and any other value does nothing.
        if (post == "carrier0")
        {
            postObject[0].GetComponent<Carrier>().finishTalking();
            postObject[1].GetComponent<SwingingDoor>().OpenDoor();

        }

        if(post == "carrier1")
        {
            postObject[0].GetComponent<Carrier>().finishTalking();
        }
    }
}
