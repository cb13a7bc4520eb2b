using UnityEngine;

/// <summary>
/// Empty component with no state and no per-frame logic.
/// </summary>
public class HasFlashbacks : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
