/*
 * Deals 34 damage when a living player first touches this object, then again every two seconds
 * while the contact lasts. Example: a touch at 10 s that still holds at 12 s deals a second hit.
 */
using UnityEngine;

public class MortalTouch : MonoBehaviour
{

    float damage = 34f;
    float actualTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && collision.gameObject.GetComponent<PlayerMovement>().alive)
            FindObjectOfType<GameController>().setDamage(damage);
        // Any collision, not only with the player, restarts the two-second interval.
        actualTime = Time.time;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && collision.gameObject.GetComponent<PlayerMovement>().alive && Time.time >= actualTime + 2)
        {
            actualTime = Time.time;
            FindObjectOfType<GameController>().setDamage(damage);
        }
    }
}
