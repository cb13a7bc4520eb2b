using UnityEngine;

/// <summary>
/// Shared flag. While it is true, HorizontalMovement does not move the player.
/// </summary>
public class OutOfControl : MonoBehaviour
{
    public bool isOutOfControl;

    public float timeOutOfControl;

    public float crono;

    void Start()
    {
        isOutOfControl = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
