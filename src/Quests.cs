/*
 * Quest record: lookup name, description shown to the player, and completed and unlocked flags.
 */
using UnityEngine;

public class Quests 
{
    public string questName;
    public string briefDescription;
    public bool completed;

    public bool unlocked;


    public Quests(string Name, string Description, bool compl)
    {
        questName = Name;
        briefDescription = Description;
        completed = compl;
    }

}
