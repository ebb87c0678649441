/*
 * Types an array of sentences into a TextMeshPro label one character per typeSpeed seconds and
 * pauses waitTime after each. After the last sentence it fades the text to black and loads the
 * select scene. Type and NextSentence hand off through new coroutines, with index as the shared
 * position, and Skip stops whichever is running and jumps to the ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoryDialogueManager : MonoBehaviour
{
    public TextMeshProUGUI DisplayText;

    public string[] sentences;
    [SerializeField] float typeSpeed = 0.02f;
    [SerializeField] float waitTime = 1f;
    private int index;

    
    public GameObject TextCanvas;
    
    void Start()
    {
        TextCanvas.SetActive(false);
        StartDialogue();

    }

    public void StartDialogue()
    {
        StartCoroutine(Type());
    }

    private void Update()
    {
        // Fire1 skips the whole dialogue until its ending starts.
        Skip();
    }

    private void Skip()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            StopAllCoroutines();
            StartCoroutine(EndStoryDialogue());
        }
    }

    IEnumerator StartNextScentence()
    {
        yield return new WaitForSeconds(waitTime);
        NextSentence();
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        // sentences must hold at least one entry, since index 0 is read on the first call.
        foreach (char letter in sentences[index].ToCharArray())
        {

            DisplayText.text += letter;
            yield return new WaitForSeconds(typeSpeed);

        }
        yield return new WaitForSeconds(waitTime);
        NextSentence();
    }

    public void NextSentence()
    {
        // Example: with three sentences, index goes 0, 1, 2, and at 2 the check fails, so the
        // ending starts.
        if (index < sentences.Length - 1)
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
        // Disabling the component stops Update, so Fire1 cannot start the ending a second time;
        // the coroutine itself keeps running.
        enabled = false;
        DisplayText.CrossFadeColor(Color.black, 2, false, false);
        yield return new WaitForSeconds(2);
        FindObjectOfType<SceneLoader>().LoadSelect();
        TextCanvas.SetActive(false);
    }
}
