/*
 * Eases this object's x and y toward the player each physics step with SmoothDamp, leaving z
 * unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;

    /// <summary>
    /// Per-axis SmoothDamp speed, kept between steps.
    /// </summary>
    Vector2 velocity;

    public float smoothTimeY;

    public float smoothTimeX;
    void Start()
    {

    }

    void FixedUpdate()
    {
        float posX = Mathf.SmoothDamp(transform.position.x, player.position.x, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(transform.position.y, player.position.y, ref velocity.y, smoothTimeY);

        transform.position = new Vector3(posX, posY, transform.position.z);
    }
}
