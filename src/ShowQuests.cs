/*
 * Keeps an in-memory chain of four quests built in Start and shows the current quest's description
 * in questText. When this object enters a trigger tagged Quest whose ScriptNombreQuest names the
 * current quest, the current quest moves to the one named by NextQuestName and its description is
 * shown. Then either the zone's StartConversation runs or the quest panel animates in. After that,
 * the matched quest is marked completed and the zone's collider is disabled. Exceptions in these
 * steps are printed with their stack trace instead of propagating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowQuests : MonoBehaviour
{
    private Quests questToDo;

    private List<Quests> questsList;

    private List<Quests> questsCompleted;

    public bool isCompleted;

    public Text questText;
    // Start is called before the first frame update
    void Start()
    {
        try
        {


            questsList = new List<Quests>();
            questsList.Add(new Quests("Mail", "Pick up the mail from the MailBox.", false));
            questsList.Add(new Quests("BackHome", "Go Back Home.", false));
            questsList.Add(new Quests("Talk", "Look for someone to talk.", false));
            questsList.Add(new Quests("SomewhereComfortable", "Look for somewhere else to be comfortable", false));
            // The chain begins at the Mail quest.
            questToDo = questsList[0];

            if (!questToDo.completed)
            {
                questText.text = questToDo.briefDescription;
            }
        }
        catch (System.Exception e)
        {
            print(e.StackTrace);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Quest"))
        {
            // Zones whose ActualQuestName is not the current quest are ignored, so quests must be
            // reached in chain order.
            if (collision.gameObject.GetComponent<ScriptNombreQuest>().ActualQuestName == questToDo.questName)
            {
                try
                {
                    foreach (var item in questsList)
                    {
                        // When no quest has NextQuestName, the current quest stays.
                        questToDo = questsList.Find(x => x.questName == collision.gameObject.GetComponent<ScriptNombreQuest>().NextQuestName) ?? questToDo;
                        if (!questToDo.completed)
                        {


                            questText.text = questToDo.briefDescription;
                            if (collision.gameObject.GetComponent<StartConversation>() != null)
                            {

                                collision.gameObject.GetComponent<StartConversation>().StartThisConversation();
                            }
                            else
                            { 

                                ShowQuestText();
                            }
                        }

                    }
                }
                catch (System.Exception e)
                {
                    print(e.StackTrace);
                }
                // questToDo already holds the next quest, so the finished one is looked up by the
                // zone's ActualQuestName.
                isCompleted = true;
                // Find cannot return null here, because ActualQuestName equals the name of a quest
                // taken from questsList.
                questsList.Find(x => x.questName == collision.gameObject.GetComponent<ScriptNombreQuest>().ActualQuestName).completed = true;
                try
                {
                    
                    // Disabling the collider stops this zone from firing OnTriggerEnter2D again.
                    collision.enabled = false;
                    
                }
                catch (System.Exception e)
                {
                    print(e.StackTrace);
                }
            }
        }
    }

    public void ShowQuestText()
    { 

        // The quest panel is questText's parent object; it is activated before its Animator plays
        // the PastillaIn state.
        questText.transform.parent.gameObject.SetActive(true);
        questText.transform.parent.GetComponent<Animator>().Play("PastillaIn");
    }

}
