/*
 * Plays a flashback: showFlashBack takes control from the player and shows the sprite for
 * nextFlashback with a white overlay, and Update then fades that overlay in and out over
 * timeTransition seconds. After the fade the sentences in row nextFlashback are shown, and each
 * Jump press advances actualSentenceIndex. Past the last column, Finish resets the timer and
 * index, and hideFlashBack returns control and moves nextFlashback to the next row. The player's
 * quest panel is then shown if this object has a ScriptNombreQuest.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashBacks : MonoBehaviour
{
    GameObject player;

    public Sprite[] flashBacksSprites = new Sprite[2];

    public int nextFlashback;

    public bool flashbackActive;

    public float crono;

    private float timeTransition = 3.0f;

    public GameObject white;

    public Image flashBackImage;

    /// <summary>
    /// Rows are picked by nextFlashback and columns by actualSentenceIndex: four rows of three
    /// sentences.
    /// </summary>
    private string[,] sentences = new string[,] { { "__1_", "____", "__1______ " },
                                                  { "_2__", "_____2_", "_____2___ " },
                                                  { "__3_", "__3____", "_3_______ " },
                                                  { "__4_", "__4____", "_4_______ " }};

    private bool conversationsActive;

    public Text sentenceText;



    private int actualSentenceIndex;

    void Start()
    {
        player = GameObject.Find("Player");
        nextFlashback = 0;
        actualSentenceIndex = 0;
        flashbackActive = false;
        white.SetActive(false);
        flashBackImage.gameObject.SetActive(false);
        conversationsActive = false;
        sentenceText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(conversationsActive)
        {
            if (Input.GetButtonDown("Jump"))
            {
                showNextSentence();
            }
        }

        if (flashbackActive)
        {
            crono += Time.deltaTime;

            if (crono < timeTransition)
            {
                // Triangle fade: with timeTransition 3, crono 0 gives alpha 0, crono 1.5 gives 1
                // and crono 3 gives 0 again.
                float alpha = 1 - Mathf.Abs((crono - timeTransition / 2) / (timeTransition / 2));

                white.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
            }
            else
            {
                // Runs every frame after the fade, re-setting the same sentence, until Finish
                // clears flashbackActive.
                showSentence();
            }
        }
    }

    public void showSentence()
    {
        conversationsActive = true;
        sentenceText.gameObject.SetActive(true);
        sentenceText.text = sentences[nextFlashback, actualSentenceIndex];
    }

    public void showNextSentence()
    {
        actualSentenceIndex++;
        print(actualSentenceIndex);
        // With three columns, presses move the index to 1 and then 2, and the third press reaches
        // 3 and finishes.
        if (actualSentenceIndex >= sentences.GetLength(1))
        {
            Finish();
        }
        else
        {
            showSentence();
        }
    }

    public void Finish()
    {
        crono = 0;
        flashbackActive = false;
        white.SetActive(false);
        conversationsActive = false;
        sentenceText.gameObject.SetActive(false);
        actualSentenceIndex = 0;

        hideFlashBack();
        if (GetComponent<ScriptNombreQuest>() != null)
        {
            player.GetComponent<ShowQuests>().ShowQuestText();
        }
        
    }


    public void showFlashBack()
    {
        player.GetComponent<OutOfControl>().isOutOfControl = true;
        flashbackActive = true;
        flashBackImage.sprite = flashBacksSprites[nextFlashback];
        flashBackImage.gameObject.SetActive(true);
        sentenceText.gameObject.SetActive(true);
        white.SetActive(true);
    }
    public void hideFlashBack()
    {
        player.GetComponent<OutOfControl>().isOutOfControl = false;
        flashbackActive = false;
        flashBackImage.sprite = null;
        flashBackImage.gameObject.SetActive(false);
        sentenceText.gameObject.SetActive(false);
        white.SetActive(false);
        // The next showFlashBack then uses the next sprite and the next sentence row.
        nextFlashback++;
    }
}
