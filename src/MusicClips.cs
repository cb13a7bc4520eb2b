using UnityEngine;

/// <summary>
/// Holds clip and AudioSource references set in the Inspector. It plays nothing itself.
/// </summary>
public class MusicClips : MonoBehaviour
{
    public AudioClip Agoraphobia;
    public AudioClip Home;
    public AudioClip Mother;
    public AudioClip MainMenu;
    public AudioClip Out;
    public AudioSource audSou;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
