/*
 * Casts three parallel horizontal rays in the direction of HorizontalMovement.dirX. The centre ray
 * starts at RCOrigin, which is first moved to the side the body faces, and the outer rays start
 * distBetweenRays below and above it. Each ray is as long as the distance velX covers in one
 * physics step. The results (isOver, the nearest distToWall, col1 to col3 and one wall collider)
 * let HorizontalMovement either move normally or stop at the wall.
 */
using UnityEngine;

public class RCHor : MonoBehaviour
{
    [HideInInspector]
    public float distToWall;

    public float distBetweenRays;
    [HideInInspector]
    public float RCDist;


    public Transform RCOrigin;
    
    public bool isOver;

    [HideInInspector]
    public bool updated = false;

    [HideInInspector]
    public float offset;

    public Collider2D col1;
    public Collider2D col2;
    public Collider2D col3;

    public Collider2D actualWallCollider;

    // Start is called before the first frame update
    void Start()
    {
        isOver = false;
        // Stores the origin's side distance without its sign so it can be mirrored later; an
        // origin at local x -0.4 gives offset 0.4.
        offset = Mathf.Abs(RCOrigin.localPosition.x);
        
    }

    public void FixedUpdate()
    {
        if (updated)
        {
            return;
        }

        float dirx = GetComponent<HorizontalMovement>().dirX;


        // With no input the cast is skipped: isOver is cleared, but distToWall and
        // actualWallCollider keep their previous values.
        if (dirx == 0) {

            isOver = false;
            return;
        }

        updated = true;

        // velX 5, dirx 1 and fixedDeltaTime 0.02 give a reach of 0.1 units.
        RCDist = GetComponent<HorizontalMovement>().velX * Mathf.Abs(dirx) * Time.fixedDeltaTime;


        // Mirrors the origin to the movement side: offset 0.4 with dirx -1 puts it at local x
        // -0.4.
        RCOrigin.localPosition = new Vector3(Mathf.Sign(dirx) * offset, RCOrigin.localPosition.y, RCOrigin.localPosition.z);
        Vector3 rayCastDownPosition = new Vector3(RCOrigin.position.x , RCOrigin.position.y - distBetweenRays, RCOrigin.position.z);
        RaycastHit2D raycastHit2DDown = Physics2D.Raycast(rayCastDownPosition, Vector2.right * dirx, RCDist);
        Debug.DrawRay(rayCastDownPosition, Vector2.right * Mathf.Sign(dirx) * RCDist);

        

        Vector3 rayCastCenterPosition = RCOrigin.position;
        RaycastHit2D raycastHit2DCenter = Physics2D.Raycast(rayCastCenterPosition, Vector2.right * dirx, RCDist);
        Debug.DrawRay(rayCastCenterPosition, Vector2.right * Mathf.Sign(dirx) * RCDist);

        Vector3 rayCastUpPosition = new Vector3(RCOrigin.position.x , RCOrigin.position.y + distBetweenRays, RCOrigin.position.z);
        RaycastHit2D raycastHit2DUp = Physics2D.Raycast(rayCastUpPosition, Vector2.right * dirx, RCDist);
        Debug.DrawRay(rayCastUpPosition, Vector2.right * Mathf.Sign(dirx) * RCDist);

        // Raw hits of the lower, centre and upper rays, null where a ray missed.
        col1 = raycastHit2DDown.collider;
        col2 = raycastHit2DCenter.collider;
        col3 = raycastHit2DUp.collider;


        isOver = raycastHit2DDown.collider != null || raycastHit2DCenter.collider != null || raycastHit2DUp.collider != null;

        if (isOver)
        {
            // Takes the nearest hit. A missed ray counts as infinitely far, so hits at 0.05 and
            // 0.12 give 0.05.
            distToWall = Mathf.Min(Mathf.Min(
                raycastHit2DDown.collider ? raycastHit2DDown.distance : Mathf.Infinity,
                raycastHit2DCenter.collider ? raycastHit2DCenter.distance : Mathf.Infinity),
                raycastHit2DUp.collider ? raycastHit2DUp.distance : Mathf.Infinity);

            // Later checks overwrite earlier ones, so the upper ray wins, then the centre, then
            // the lower.
            if (raycastHit2DDown.collider)
            {
                actualWallCollider = raycastHit2DDown.collider;
            }

            if (raycastHit2DCenter.collider)
            {
                actualWallCollider = raycastHit2DCenter.collider;
            }

            if (raycastHit2DUp.collider)
            {
                actualWallCollider = raycastHit2DUp.collider;
            }
        }
        else
        {
            // Distance and collider are reset only on this path.
            distToWall = 0;
            actualWallCollider = null;
        }

        updated = false;
    }
}
