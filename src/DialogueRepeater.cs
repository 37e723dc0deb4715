/*
 * When an object tagged "player" enters, this types one randomly chosen sentence after a
 * one-second delay. Update's AutoContinue clears and hides it after waitTime, and NextSentence
 * re-arms the trigger so each later entry picks again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueRepeater : MonoBehaviour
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
    private bool waiting, triggered;

    void Start()
    {
        TextCanvas.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player" && !triggered)
        {
            StartDialogue();
            triggered = true;
        }
    }

    public void StartDialogue()
    {
        // The integer form of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length - 1. At least one sentence is needed.
        index = Random.Range(0, sentences.Length);
        StartCoroutine(Type());
    }

    private void Update()
    {
        if (DisplayText.text == sentences[index])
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
        yield return new WaitForSeconds(1f);
        TextCanvas.SetActive(true);
        foreach (char letter in sentences[index].ToCharArray())
        {
            DisplayText.text += letter;
            yield return new WaitForSeconds(typeSpeed);
        }
    }


    public void NextSentence()
    {


        DisplayText.text = "";
        TextCanvas.SetActive(false);
        // Re-arming here means the next entry draws a fresh sentence, and that can be the same one
        // again.
        triggered = false;

    }
}
