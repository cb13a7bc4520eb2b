/*
 * Quits the application whenever Escape is pressed.
 */
using UnityEngine;

public class QuitAplication : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
