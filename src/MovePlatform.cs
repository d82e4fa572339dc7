/*
 * Moves a platform left and right, turning whenever a linecast from one of its side checkers meets
 * the ground layer, and carries a player standing on it. Update picks the direction and records
 * when the turn happened. FixedUpdate derives the speed from the time since then and sets the body
 * velocity. While the player touches the platform, the player's maxVelocity is raised by the
 * platform speed and friction pulls an idle player toward that speed. The player's own limit is
 * restored on exit.
 */
using UnityEngine;

public class MovePlatform : MonoBehaviour
{
    public Transform leftChecker;
    public Transform rightChecker;
    public LayerMask ground;
    public bool checkRight;
    public bool checkLeft;

    public bool lCheck;
    public bool rCheck;

    public float velocity;
    float nextMove;

    Rigidbody2D body;

    float maxVelocity;

    public GameObject player;
    float friction;
    public float frictionMultiplier;

    float actualTime;
    float saveVelocity;

    bool horizontalDown;
    bool horizontalPressed;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        // Keeps the player's own limit so OnCollisionExit2D can put it back.
        maxVelocity = player.GetComponent<PlayerMovement>().maxVelocity;
        friction = player.GetComponent<PlayerMovement>().friction;
        saveVelocity = player.GetComponent<PlayerMovement>().getVelocity();
    }

    void FixedUpdate()
    {
        // A horizontal press read in Update counts for the next physics step alone.
        horizontalPressed = horizontalDown;
        horizontalDown = false;
        move();
        velocityFunction();
    }

    private void Update()
    {
        checkRight = Physics2D.Linecast(rightChecker.position, transform.position, ground);
        checkLeft = Physics2D.Linecast(leftChecker.position, transform.position, ground);

        if (checkRight == true)
        {
            // Each direction clears the other, so after the first hit only one flag is set.
            // actualTime keeps resetting for as long as the checker stays on the ground.
            rCheck = true;
            actualTime = Time.time;
            lCheck = false;
        }

        if (checkLeft == true)
        {
            lCheck = true;
            actualTime = Time.time;
            rCheck = false;
        }

        if (Input.GetButtonDown("Horizontal"))
        {
            horizontalDown = true;
        }

    }

    void move()
    {
        if (rCheck == true)
        {
            body.velocity = new Vector2(-velocity, 0);
        }
        if (lCheck == true)
        {
            body.velocity = new Vector2(velocity, 0);
        }
    }


    

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<PlayerMovement>().maxVelocity = maxVelocity;
        }
    }

    void OnCollisionStay2D(Collision2D collision) 
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            followFriction();

            // Example: a base maxVelocity of 5 and a platform speed of 3 give a player limit of 9.
            collision.gameObject.GetComponent<PlayerMovement>().maxVelocity = maxVelocity + Mathf.Abs(body.velocity.x) + 1;

            // Snaps the player to the platform's horizontal speed on the physics step that follows
            // a Horizontal press.
            if (horizontalPressed)
            {
                collision.gameObject.GetComponent<PlayerMovement>().setBodySpeed(body.velocity.x, 0);
            }
        }

    }

    void followFriction()
    {
        // With no input, the first two branches brake a grounded player who moves more than 0.5
        // faster than the platform in either direction. The last branch copies the platform speed
        // when the player's speed lies inside the band between them.
        if((player.GetComponent<PlayerMovement>().getBodySpeedX() > (0.5 + Mathf.Abs(body.velocity.x))) && player.GetComponent<PlayerMovement>().isGrounded() && Input.GetAxisRaw("Horizontal") == 0)
        {
            player.GetComponent<PlayerMovement>().addForce(-player.GetComponent<PlayerMovement>().friction, 0);
        }
        else if((player.GetComponent<PlayerMovement>().getBodySpeedX() < (-0.5 - Mathf.Abs(body.velocity.x))) && player.GetComponent<PlayerMovement>().isGrounded() && Input.GetAxisRaw("Horizontal") == 0)
        {
            player.GetComponent<PlayerMovement>().addForce(player.GetComponent<PlayerMovement>().friction, 0);
        }

        if((player.GetComponent<PlayerMovement>().getBodySpeedX() < 0.5+ Mathf.Abs(body.velocity.x)) && (player.GetComponent<PlayerMovement>().getBodySpeedX() > (- 0.5 - velocity)) && Input.GetAxisRaw("Horizontal") == 0)
        {
            player.GetComponent<PlayerMovement>().setBodySpeed(body.velocity.x, player.GetComponent<PlayerMovement>().getBodySpeedY());
        }
    }

    void velocityFunction()
    {
        if(lCheck == true)
        {
            // This is a parabola in t, the seconds since the last turn: zero at t = 0 and t =
            // 3.025, about 16 at t = 1.51, and at t = 1 it is -1 * (1 - 3.025) * 7 ≈ 14.2. Past
            // 3.025 it goes negative, so move drives the body the other way.
            velocity = -(Time.time - actualTime) * ((Time.time - actualTime) - (3.02f + 0.005f)) * 7;
        }
        if (rCheck == true)
        {
            velocity = -(Time.time - actualTime) * ((Time.time - actualTime) - (3.02f + 0.005f)) * 7;
        }
    }
}
