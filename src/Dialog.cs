/*
 * Shows one sentence in a TextMeshPro field, either all at once through ShowSentence or one
 * character at a time through the StartTextScroll coroutine, which waits typingSpeed seconds after
 * each character.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public TextMeshProUGUI textDisplay;
    public float typingSpeed;
    public string currentSentence;

    public GameObject continueButton;

    // Start is called before the first frame update
    void Start()
    {
        // The dialog starts hidden until something reactivates this object.
        gameObject.SetActive(false);   
    }


    public void ShowSentence(string sentence)
    {
        currentSentence = sentence;
        textDisplay.text = currentSentence;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator StartTextScroll()
    {
        for (int i = 0; i < currentSentence.Length; i++)
        {
            print(currentSentence[i]);
            textDisplay.text += currentSentence[i];
            yield return new WaitForSeconds(typingSpeed);
        }
    }
}
