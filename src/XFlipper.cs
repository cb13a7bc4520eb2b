using UnityEngine;

public class XFlipper : MonoBehaviour
{
    public Transform pelvis;
    Vector3 sca;
    void Start()
    {
        // Keeps the starting scale so a flip only negates x and never compounds.
        sca = new Vector3(pelvis.localScale.x, pelvis.localScale.y, pelvis.localScale.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxisRaw("Horizontal") > 0)
        {
            pelvis.localScale = new Vector3(sca.x, sca.y, sca.z);
        }
        // With no horizontal input the last facing is kept.
        if (Input.GetAxisRaw("Horizontal") < 0)
        {
            pelvis.localScale = new Vector3(sca.x * -1, sca.y, sca.z);
        }
    }
}
