using UnityEngine;
using UnityEngine.UI;

public class StartConversation : MonoBehaviour
{
    /// <summary>
    /// Ten slots by default; NextSentence ends at whatever length the array actually has, so empty
    /// entries are still shown.
    /// </summary>
    public string[] myConversation = new string[10];


    public GameObject player;
    public GameObject myDialogs;
    public GameObject myPastille;
    public int index;
    public bool conversationActive;


    void Start()
    {
        player = GameObject.Find("Player");
        conversationActive = false;
        myDialogs.SetActive(false);
        myPastille.SetActive(false);
    }

    void Update()
    {
        if (!conversationActive)
        {
            return;
        }

        if (Input.GetButtonDown("Jump"))
        {
            NextSentence();
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (conversationActive)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            if (Input.GetAxis("Vertical") > 0)
            {
                StartThisConversation();

            }
        }

    }

    public void StartThisConversation()
    {
        myDialogs.SetActive(true);
        myPastille.SetActive(true);
        conversationActive = true;
        player.GetComponent<OutOfControl>().isOutOfControl = true;
        index = 0;
        myDialogs.GetComponent<Text>().text = myConversation[index];
    }

    public void EndThisConversation()
    {
        conversationActive = false;
        player.GetComponent<OutOfControl>().isOutOfControl = false;
        myDialogs.SetActive(false);
        myPastille.SetActive(false);

        // HasFlashbacks wins; ScriptNombreQuest is checked only when it is absent.
        if (GetComponent<HasFlashbacks>())
        {
            player.GetComponent<FlashBacks>().showFlashBack();
        }
        else if (GetComponent<ScriptNombreQuest>() != null)
        {
            player.GetComponent<ShowQuests>().ShowQuestText();
        }

    }

    void NextSentence()
    {
        index++;
        print(gameObject);

        if (index >= myConversation.Length)
        {
            EndThisConversation();
            return;
        }

        myDialogs.GetComponent<Text>().text = myConversation[index];
    }

}
