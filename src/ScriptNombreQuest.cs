using UnityEngine;


/// <summary>
/// Data for a Quest trigger zone. ShowQuests matches ActualQuestName, then advances to
/// NextQuestName.
/// </summary>
public class ScriptNombreQuest : MonoBehaviour
{
    public string ActualQuestName;
    public string NextQuestName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
