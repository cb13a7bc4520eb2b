/*
 * Performs the same three-ray cast as the ceiling check: rays go in the +y direction from RCOrigin
 * and from points distBetweenRays on either side, each velY times the fixed time step long. Its
 * isOver, distToFloor and actualFloorCollider fields are read by other components, and
 * AnimController uses isOver to choose Walk or Idle over Jump.
 */
using UnityEngine;

public class RCFloor : MonoBehaviour
{
    [HideInInspector]
    public float distToFloor;

    public float distBetweenRays;
    [HideInInspector]
    public float RCDist;


    public Transform RCOrigin;

    public bool isOver;

    [HideInInspector]
    public bool updated = false;

    [HideInInspector]
    public Collider2D actualFloorCollider;

    VerticalMovement verMove;
    // Start is called before the first frame update
    void Start()
    {
        isOver = false;
        verMove = GetComponent<VerticalMovement>();
    }

    public void FixedUpdate()
    {
        // updated is set on entry and cleared on exit, so this return only triggers for a call
        // made while the casts are running.
        if (updated)
        {
            return;
        }

        updated = true;

        // Length example: velY 8 and fixedDeltaTime 0.02 give rays 0.16 long.
        RCDist = verMove.velY * Time.fixedDeltaTime;

        Vector3 rayCastLeftPosition = new Vector3(RCOrigin.position.x - distBetweenRays, RCOrigin.position.y, RCOrigin.position.z);
        RaycastHit2D raycastHit2DLeft = Physics2D.Raycast(rayCastLeftPosition, Vector2.up, RCDist);
        Debug.DrawRay(rayCastLeftPosition, Vector2.up * RCDist);

        Vector3 rayCastCenterPosition = RCOrigin.position;
        RaycastHit2D raycastHit2DCenter = Physics2D.Raycast(rayCastCenterPosition, Vector2.up, RCDist);
        Debug.DrawRay(rayCastCenterPosition, Vector2.up * RCDist);

        Vector3 rayCastRightPosition = new Vector3(RCOrigin.position.x + distBetweenRays, RCOrigin.position.y, RCOrigin.position.z);
        RaycastHit2D raycastHit2DRight = Physics2D.Raycast(rayCastRightPosition, Vector2.up, RCDist);
        Debug.DrawRay(rayCastRightPosition, Vector2.up * RCDist);


        isOver = raycastHit2DLeft.collider != null || raycastHit2DCenter.collider != null || raycastHit2DRight.collider != null;

        if (isOver)
        {
            // Takes the nearest hit. A missed ray counts as infinitely far, so hits at 0.05 and
            // 0.12 give 0.05.
            distToFloor = Mathf.Min(Mathf.Min(
                raycastHit2DLeft.collider ? raycastHit2DLeft.distance : Mathf.Infinity,
                raycastHit2DCenter.collider ? raycastHit2DCenter.distance : Mathf.Infinity),
                raycastHit2DRight.collider ? raycastHit2DRight.distance : Mathf.Infinity);
            // The overwrite order gives the right ray's collider priority over the centre's, and
            // the centre's over the left's.
            if (raycastHit2DLeft.collider)
            {
                actualFloorCollider = raycastHit2DLeft.collider;
            }

            if (raycastHit2DCenter.collider)
            {
                actualFloorCollider = raycastHit2DCenter.collider;
            }

            if (raycastHit2DRight.collider)
            {
                actualFloorCollider = raycastHit2DRight.collider;
            }
        }
        else
        {
            // No hit leaves distance 0 and no collider; isOver is what separates this from a hit
            // at zero distance.
            distToFloor = 0;
            actualFloorCollider = null;
        }

        updated = false;
    }
}
