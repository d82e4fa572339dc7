using UnityEngine;

public class JumperEnemy : MonoBehaviour
{
    public bool isActive;
    
    private Rigidbody2D body;
    public float impulse;

    public Transform Player;
    private Transform Enemy;

    public Collider2D PlayerCollider;
    private Collider2D EnemyCollider;

    private float radius;
    public GameObject circle;
    private bool active;


    // Start is called before the first frame update
    void Start()
    {
        isActive = false;
        body = GetComponent<Rigidbody2D>();
        EnemyCollider = GetComponent<Collider2D>();
        active = false;

        // The circle is unparented for a moment so its offset is measured in world space, without
        // this object's transform.
        circle.transform.parent = null;
        // The distance to the marker circle is the trigger radius used in Update.
        radius = Mathf.Abs((circle.transform.position - this.transform.position).magnitude);
        circle.transform.parent = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Hysteresis: the enemy activates within radius and only deactivates beyond 2*radius, so
        // it doesn't flicker at the edge.
        if (Mathf.Abs((this.transform.position - Player.position).magnitude) <= radius)
            active = true;
        else if (Mathf.Abs((this.transform.position - Player.position).magnitude) >= radius*2)
            active = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (active)
        {
            // When active, every landing bounces the enemy diagonally towards the player; when
            // idle it hops straight up at half strength.
            if (this.transform.position.x - Player.position.x < 0)
                body.AddForce(new Vector2(1, 1) * impulse, ForceMode2D.Impulse);
            else
                body.AddForce(new Vector2(-1, 1) * impulse, ForceMode2D.Impulse);
        }
        else
        {
            body.AddForce(new Vector2(0,0.5f) * impulse, ForceMode2D.Impulse);
        }
    }
}
