/*
 * Freezes the player on start; Desactivar releases it, starts this object's conversation, which
 * freezes it again, hides the sprite and Negro child, and plays the player's Home clip.
 */
using UnityEngine;

public class TV : MonoBehaviour
{
    public GameObject player;
    void Start()
    {
        player.GetComponent<OutOfControl>().isOutOfControl = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Desactivar()
    {
        player.GetComponent<OutOfControl>().isOutOfControl = false;
        GetComponent<StartConversation>().StartThisConversation();

        GetComponent<SpriteRenderer>().enabled = false;
        transform.Find("Negro").gameObject.SetActive(false);


        player.GetComponent<AudioSource>().clip = player.GetComponent<MusicClips>().Home;
        player.GetComponent<AudioSource>().Play();
    }
}
