/*
 * Drains life by real time while outside any Home or Quest trigger and refills it inside, scaling
 * bar's x to the remaining fraction. At zero, life and the bar reset and the object returns to the
 * start position captured in Start.
 */
using UnityEngine;

public class timestop : MonoBehaviour
{
    public Transform start;
    Vector3 startPos;
    public Transform bar;
    public float fullLife = 30f;
    public bool safe = false;
    
    public bool isPaused;
    public bool questCompleted;

    public float life;

    void Start()
    {
        startPos = start.position;
        life = fullLife;
        safe = false;
    }

    void Update()
    {
        timeAgoraphobic();
    }

    public void timeAgoraphobic()
    {
        if (!safe)
        {
            sustainLife();
        }
        else
        {
            restoreLife();
        }
    }

    public void sustainLife()
    {
        life -= Time.deltaTime;

        // E.g. fullLife 30 and life 15 give a bar x scale of 0.5.
        bar.localScale = new Vector3(life / fullLife, 1, 1);

        if (life <= 0)
        {
            Die();
        }
    }

    public void restoreLife()
    {
        life += Time.deltaTime;

        if (life >= fullLife)
        {
            life = fullLife;
        }
        else
        {
            bar.localScale = new Vector3(life / fullLife, 1, 1);
        }
    }

    void Die()
    {
        life = fullLife;
        bar.localScale = new Vector3(1, 1, 1);
        transform.position = startPos;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Home") || collision.gameObject.CompareTag("Quest"))
            safe = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any trigger clears safe; OnTriggerStay2D sets it again on the next physics step
        // if still inside a Home or Quest area.
        safe = false;
    }
}
