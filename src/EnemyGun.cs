/*
 * Moves a projectile along the x axis once shoot is called and stops it at its first trigger
 * contact. That contact deals damage through GameController only if it is tagged Player. The
 * projectile is destroyed 1.5 seconds after a contact, or after 25 seconds of flight.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    public Rigidbody2D body;
    public float velocity;
    public float damage;

    private float actualTime;
    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - actualTime > 25 && GetComponent<Collider2D>().enabled)
        {
            destroy();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        GetComponent<Collider2D>().enabled = false;

        Invoke("destroy", 1.5f);

        body.velocity = new Vector2(0, 0);

        if (collision.gameObject.CompareTag("Player"))
        {
            FindObjectOfType<GameController>().setDamage(damage);
        }
    }

    public void shoot()
    {
        actualTime = Time.time;
        // Reads the Rigidbody2D here instead of using body, since EnemyShooter calls shoot right
        // after Instantiate, before Start has run.
        GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0) * velocity;
        
    }

    void destroy()
    {
        Destroy(this.gameObject);
    }
}
