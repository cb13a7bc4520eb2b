/*
 * Applies gravity, jumping and floor/ceiling collision on y through the RCFloor and RCCeil probes.
 * FixedUpdate accumulates velY, snaps onto the floor or under the ceiling, and integrates
 * position; it skips while OutOfControl or on stairs. Update keeps cronoJump since the last Jump
 * press and cronoGrounded since the last floor contact, so a jump fires when both are within their
 * windows.
 */
using UnityEngine;

public class VerticalMovement : MonoBehaviour
{
    [HideInInspector]
    public float cronoJump;
    [HideInInspector]
    public float cronoGrounded;
    public float gravity, jumpForce;
    public float jumpAirDelay, jumpDelay;
    public float velY = 0;
    public bool incJump;
    public float jumpSlowMult;
    public float elasticBedForce;

    RCFloor rcfloor;
    RCCeil rcceil;

    void Start()
    {
        rcfloor = GetComponent<RCFloor>();
        rcceil = GetComponent<RCCeil>();
        // Timers start just past their windows so no jump fires on the first frames.
        cronoJump = jumpDelay + 0.1f;
        cronoGrounded = jumpAirDelay + 0.1f;

    }

    void FixedUpdate()
    {
        if (GetComponent<OutOfControl>().isOutOfControl)
        {
            return;
        }
        if (GetComponent<StairsMovement>().onStairs)
        {
            return;
        }

        velY += gravity * Time.fixedDeltaTime * Time.fixedDeltaTime;

        // Runs the floor probe now if it has not updated this step, so isOver and distToFloor are
        // current before snapping.
        if (!rcfloor.updated)
        {
            rcfloor.FixedUpdate();
        }

        if (rcfloor.isOver)
        {
            if (velY < 0)
            {
                transform.position = new Vector3(
                    transform.position.x, transform.position.y - rcfloor.distToFloor, 
                    transform.position.z);

                velY = 0f;
            }
        }

        if (rcceil.isOver)
        {
            if (velY > 0)
            {
                velY = 0;
                transform.position = new Vector3(
                    transform.position.x, transform.position.y + rcceil.distToCeil, 
                    transform.position.z);
            }
        }

        transform.position = new Vector3(
            transform.position.x, transform.position.y + velY * Time.fixedDeltaTime,
           transform.position.z);
    }

    private void Update()
    {
        if (GetComponent<OutOfControl>().isOutOfControl)
        {
            return;
        }

        cronoJump += Time.deltaTime;
        cronoGrounded += Time.deltaTime;

        if (Input.GetButtonDown("Jump"))
        {
            cronoJump = 0;
        }

        if (rcfloor.isOver)
        {
            cronoGrounded = 0;
        }

        if (velY > 0)
        {
            // Rising voids the ground window, so a second jump cannot start mid-ascent.
            cronoGrounded = jumpAirDelay + 0.1f;
        }

        if (cronoJump <= jumpDelay & cronoGrounded <= jumpAirDelay)
        {
            velY = jumpForce;
            // Pushing cronoJump past jumpDelay consumes the buffered press so it fires once.
            cronoJump = jumpDelay + 0.1f;
            incJump = true;
        }

        if (incJump)
        {
            if (Input.GetButtonUp("Jump") && velY > 0)
            {
                // Releasing Jump while rising scales velY; e.g. 10 with jumpSlowMult 0.5 becomes
                // 5, giving a shorter hop.
                velY *= jumpSlowMult;
            }
        }

    }

}
