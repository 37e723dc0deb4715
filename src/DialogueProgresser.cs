/*
 * When an object tagged "player" enters, this picks one sentence by GameStatus.progress, waits a
 * second and types it. Update then starts AutoContinue, which clears and hides the text after
 * waitTime. NextSentence also re-arms the trigger, so a later entry shows the sentence for the
 * progress value at that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueProgresser : MonoBehaviour
{

    public TextMeshProUGUI DisplayText;
    private int index;

    public string[] sentences;

    public GameObject TextCanvas;

    private GameStatus gameStatus;

    [SerializeField]
    private float typeSpeed = 0.02f;
    [SerializeField]
    private float waitTime = 2f;
    private bool waiting, triggered;

    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        TextCanvas.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player" && !triggered)
        {
            StartDialogue();
            // triggered stays set until NextSentence clears it, so entering again while text is
            // typing or waiting does not restart it.
            triggered = true;
        }
    }

    public void StartDialogue()
    {
        index = gameStatus.progress;

        // Progress beyond the array is clamped to the last sentence. For example, with 3 sentences
        // and progress 5 the index becomes 2.
        if(index >= sentences.Length)
        {
            index = sentences.Length - 1;
        }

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
        // The canvas appears only after this one-second delay, so nothing shows right away on
        // entry.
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
            triggered = false;
        
    }
}
