/*
 * Mirrors the pelvis on x toward the held horizontal direction, based on its starting scale; with
 * no input the last facing stays.
 */
using UnityEngine;

public class XFlipper : MonoBehaviour
{
    public Transform pelvis;
    Vector3 startScale;
    void Start()
    {
        startScale = pelvis.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxisRaw("Horizontal") > 0)
        {
            pelvis.localScale = startScale;
        }
        if (Input.GetAxisRaw("Horizontal") < 0)
        {
            pelvis.localScale = new Vector3(startScale.x * -1, startScale.y, startScale.z);
        }
    }
}
