/*
 * Per-stair data read by StairsMovement: vertical direction factor and top-floor flag.
 */
using UnityEngine;

public class StairsDirection : MonoBehaviour
{
    public float dir;
    public bool hasFloorOnTop;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
