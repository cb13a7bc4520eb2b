using UnityEngine;

public class Die : MonoBehaviour
{
    public bool hasDiedThisFrame;

    // Start is called before the first frame update
    void Start()
    {
        hasDiedThisFrame = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Blocks movement through OutOfControl. The Die animator flag stays set until EndDie.
    /// </summary>
    public void StartDie()
    {
        GetComponent<OutOfControl>().isOutOfControl = true;
        hasDiedThisFrame = true;
    }

    public void EndDie()
    {
        GetComponent<OutOfControl>().isOutOfControl = false;
        hasDiedThisFrame = false;
    }
}
