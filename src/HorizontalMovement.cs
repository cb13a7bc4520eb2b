/*
 * Reads the raw horizontal axis each frame. In physics steps, when not on stairs and not out of
 * control, it moves the transform along x and stops at any wall RCHor detects.
 */
using UnityEngine;

public class HorizontalMovement : MonoBehaviour
{
    public float dirX;

    public float velX;

    RCHor rchor;

    // Start is called before the first frame update
    void Start()
    {
        rchor = GetComponent<RCHor>();
    }

    private void FixedUpdate()
    {
        if (GetComponent<StairsMovement>().onStairs)
        {
        }
        else
        {
            if (!rchor.updated)
            {
                rchor.FixedUpdate();
            }

            if (GetComponent<OutOfControl>().isOutOfControl)
            {
                return;
            }

            if (!rchor.isOver)
            {
                transform.position = new Vector3(transform.position.x + velX * Time.fixedDeltaTime * dirX, transform.position.y, transform.position.z);
            }
            else
            {
                // A wall is within this step's reach, so the body moves exactly distToWall toward
                // it: distToWall 0.03 with dirX -1 moves x by -0.03.
                transform.position = new Vector3(transform.position.x + rchor.distToWall * dirX, transform.position.y, transform.position.z);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        dirX = Input.GetAxisRaw("Horizontal");
    }
}
