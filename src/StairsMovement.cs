/*
 * Moves the object along a stair collider in place of normal vertical movement. Update samples raw
 * input. OnTriggerEnter2D decides whether to mount the stair, using the object's position relative
 * to the stair's StairsDown and StairsUp children and the vertical input, and may snap to one of
 * those ends. While onStairs is set, FixedUpdate moves the object diagonally, with vertical motion
 * tied to horizontal input and the stair's dir. Leaving a trigger or dropping below StairsDown
 * clears onStairs.
 */
using UnityEngine;

public class StairsMovement : MonoBehaviour
{
    public bool onStairs;
    public float velx, vely;
    public float stairsdir;
    public GameObject actualStair;

    public float dirx, diry;

    void Start()
    {
    }

    void Update() 
    {
        dirx = Input.GetAxisRaw("Horizontal");
        diry = Input.GetAxisRaw("Vertical");
    }

    void FixedUpdate()
    {
        if (!onStairs)
        {
            return;
        }

        // Dropping below the bottom anchor ends the climb and snaps to StairsDown; otherwise x
        // moves by velx·dirx and y by vely·dirx·dir, so with dir 1 pressing right climbs and left
        // descends.
        if (transform.position.y < actualStair.transform.Find("StairsDown").position.y)
        {
            onStairs = false;
            transform.position = actualStair.transform.Find("StairsDown").position;
        }
        else
        transform.position = new Vector3(transform.position.x + velx * Time.fixedDeltaTime * dirx,
            transform.position.y + Time.fixedDeltaTime * vely * dirx * actualStair.GetComponent<StairsDirection>().dir,
            transform.position.z
            );
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Mounting requires RCFloor to report ground below, so contact with a stair while airborne
        // is ignored.
        if (!GetComponent<RCFloor>().isOver)
        {
            return;
        }

        if (!collision.gameObject.CompareTag("Stairs"))
        {
            return;
        }

        if (onStairs)
        {
            return;
        }

        actualStair = collision.gameObject;

        if (!onStairs)
        {
            // Below the foot, the object mounts only while up is held and is placed exactly on
            // StairsDown.
            if (transform.position.y < collision.gameObject.transform.Find("StairsDown").position.y)
            {
                if (diry > 0)
                {
                    onStairs = true;
                    transform.position = collision.gameObject.transform.Find("StairsDown").position;
                    return;
                }
            }
            else  
            {

                // With a floor on top, mounting from above needs the object above StairsUp and
                // down held; without one, it mounts at once without snapping.
                if (actualStair.GetComponent<StairsDirection>().hasFloorOnTop)
                {
                    if (transform.position.y > collision.gameObject.transform.Find("StairsUp").position.y)
                    {
                        if (diry < 0)
                        {
                            onStairs = true;
                            actualStair = collision.gameObject;
                            transform.position = collision.gameObject.transform.Find("StairsUp").position;
                            return;
                        }
                    }
                }
                else
                {
                    onStairs = true;
                    return;
                }
            }
        }
        // Reached only when no mount condition held, so the stair reference is dropped.
        actualStair = null;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (onStairs)
        {
            onStairs = false;
        }
    }
}
