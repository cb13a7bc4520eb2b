/*
 * Each frame turns the player's movement, floor-cast, stairs and death state, read from components
 * on this object's parents, into the Animator's Walk, Idle, Jump and Die bools. Start caches the
 * components once, and Update writes all four flags in a fixed order.
 */
using UnityEngine;

public class AnimController : MonoBehaviour
{
    VerticalMovement verMove;
    HorizontalMovement horMove;
    RCHor rchor;
    RCFloor rcfloor;
    Animator anim;
    Die die;
    StairsMovement stairs;

    void Start()
    {
        verMove = GetComponentInParent<VerticalMovement>();
        horMove = GetComponentInParent<HorizontalMovement>();
        rchor = GetComponentInParent<RCHor>();
        rcfloor = GetComponentInParent<RCFloor>();
        stairs = GetComponentInParent<StairsMovement>();
        anim = GetComponentInChildren<Animator>();
        die = GetComponentInParent<Die>();
    }

    // Update is called once per frame
    void Update()
    {
        if (horMove.dirX != 0 && rcfloor.isOver) {
            anim.SetBool("Walk", true);
        } else {
            anim.SetBool("Walk", false);
        }
        
        if (horMove.dirX == 0 && rcfloor.isOver) {
            anim.SetBool("Idle", true);
        } else {
            anim.SetBool("Idle", false);
        }

        if (!rcfloor.isOver) {
            anim.SetBool("Jump", true);
        } else {
            anim.SetBool("Jump", false);
        }

        if (die.hasDiedThisFrame) {
            anim.SetBool("Die", true);
        } else {
            anim.SetBool("Die", false);
        }

        // This runs after the floor-based checks, so on stairs Walk or Idle is forced true even
        // when rcfloor reports no hit, and Jump then stays true as well.
        if (stairs.onStairs && stairs.dirx != 0) {
            anim.SetBool("Walk", true);
        }

        if (stairs.onStairs && stairs.dirx == 0) {
            anim.SetBool("Idle", true);
        }

    }

    public void EndDie() {
        die.EndDie();
    }
}
