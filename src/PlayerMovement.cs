/*
 * Drives the player from input: horizontal force with speed limits and friction, jump, double
 * jump, gliding, dash, wall jump and wall slide. It also flips the sprite, feeds the animation
 * parameters and handles death. Update reads button presses and refreshes the ground, wall and
 * following-ground flags with linecasts. FixedUpdate applies continuous forces from those flags,
 * so state set in a frame steers the next physics steps. MovePlatform reads and writes the body
 * through the public accessors, and GameController calls die, after which both loops skip input.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    Rigidbody2D body;

    public float friction;
    public float velocity;
    public float jumpForce;
    public float dashForce;
    public float maxVelocity;
    public float airControll;
    public float gravityDivisor;
    public float maxJumpSpeed;
    public float wallImpulse;
    public float wallFallingVelocity;
    public float coolDown;
    /// <summary>
    /// Holds the absolute Time.time after which the next dash is allowed, not a remaining duration.
    /// </summary>
    public float coolDownCounter;

    public bool canJump;
    public bool canDoubleJump;
    public bool canFly;
    public bool canDash;
    public bool canWallJump;

    /// <summary>
    /// Gravity scale read in Start; fly restores it whenever gliding ends.
    /// </summary>
    private float gravity;

    public bool isFlying;
    public bool hasDoubleJumped;
    public bool wallJumping;
    public bool leftWallJumping;
    public bool rightWallJumping;

    //Auxiliares
    public Transform groundCheck;
    public LayerMask layerMask;

    public Transform leftCheck;
    public Transform rightCheck;
    public LayerMask wall;

    Animator ani;

    public LayerMask follow;
    /// <summary>
    /// True when the ground check line hits the follow layer. While it is true, FixedUpdate leaves
    /// horizontal friction to MovePlatform.
    /// </summary>
    bool isFollowing;

    public bool alive;
    bool movingRight = true;

    Transform bodyTransform;

    public AudioSource Jump;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        coolDownCounter = 0;
        gravity = body.gravityScale;
        hasDoubleJumped = false;
        ani = GetComponent<Animator>();
        alive = true;
        bodyTransform = body.transform;
    }

    void FixedUpdate()
    {

        if(alive == true)
        {
            //Receive input of X axis
            Vector2 movement = new Vector2(Input.GetAxisRaw("Horizontal"), 0);

            //Sets animation equivalent to movement
            ani.SetFloat("Speed", Mathf.Abs(movement.x));


            //Sum force to X axis if it is grouded
            if (Mathf.Abs(body.velocity.x) <= maxVelocity && canJump == true)
            {
                // Input force applies only while speed is within maxVelocity; in the air it is
                // scaled by airControll.
                body.AddForce(movement * velocity);

            }//Sum force to X axis if it is not grouded
            else if (Mathf.Abs(body.velocity.x) <= maxVelocity && canJump == false)
            {
                body.AddForce(movement * velocity * airControll);

            }//Reduces the speed in X axis if it is not grouded
            if (Mathf.Abs(body.velocity.x) > maxVelocity && canJump == false)
            {
                // Above the limit in the air, input still counts when it points against the
                // motion, so the player can slow down but not speed up.
                if ((body.velocity.x > 0 && movement.x < 0) || (body.velocity.x < 0 && movement.x > 0))
                {
                    body.AddForce(movement * velocity);
                }

            }//Sum friction to X axis if it is grouded and speed is bigger than the max
            // Grounded overspeed is braked by friction on each step. One case is a maxVelocity
            // that MovePlatform has just restored.
            if (body.velocity.x > maxVelocity && canJump == true)
            {
                body.AddForce(new Vector2(-friction, 0));

            }//Sum friction to X axis if it is grouded and speed is smaller than the min
            if (body.velocity.x < -maxVelocity && canJump == true)
            {
                body.AddForce(new Vector2(friction, 0));
            }

            //Sum force in Y if it is jumping is equal to the gravity
            if (canFly)
            {
                fly();
            }

            //Sets the double jump possibility
            if (canJump == true)
            {
                // Landing makes the double jump available again.
                hasDoubleJumped = false;
            }

            //Sets animation equivalent to speed in Y axis
            ani.SetBool("Grounded", canJump);
            ani.SetFloat("VertSpeed", body.velocity.y);

            //If it is not detecting following ground sum a friction to the velocity
            if(!isFollowing)
            {
                Friction();
            }
        }
        
    }
    private void Update()
    {
        if (alive == true)
        {
            //Sum force to Y axis
            if (Input.GetButtonDown("Jump") && canJump == true && wallJumping == false)
            {
                // canJump here still holds the previous frame's value, because the ground linecast
                // below refreshes it after this test.
                body.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
                Jump.Play();
            }

            if (canDoubleJump)
            {
                doubleJump();
            }

            //flips sprite left or right
            if((Input.GetAxisRaw("Horizontal") < 0 && movingRight) == true)
            {
                // Flips only when input points against the current facing, so holding one
                // direction flips once.
                flip();
            }
            else if((Input.GetAxisRaw("Horizontal") > 0 && movingRight == false))
            {
                flip();
            }

            //Sum force to X axis when dash is activated
            if (canDash == true)
            {
                dash();
            }

            //Sets animation if it is grounded or not
            canJump = Physics2D.Linecast(transform.position, groundCheck.position, layerMask);

            // Each wall flag is true when the line from its checker to the player crosses the wall
            // layer; only the right flag drives the Walling animation.
            leftWallJumping = Physics2D.Linecast(leftCheck.position, transform.position, wall);
            rightWallJumping = Physics2D.Linecast(rightCheck.position, transform.position, wall);
            ani.SetBool("Walling", rightWallJumping);
            if (leftWallJumping || rightWallJumping)
                wallJumping = true;
            else
                wallJumping = false;

            if (canWallJump)
            {
                wallJump();
            }


        }
        // Runs even after death, unlike the checks above.
        isFollowing = Physics2D.Linecast(transform.position, groundCheck.position, follow);
    }

    //Changes the gravity scale when jumping(fly)
    void fly()
    {
        // Gliding applies when Jump is held, vertical speed is zero or falling, and the player is
        // off a wall. Gravity is then divided by gravityDivisor; for example, a scale of 3 and a
        // divisor of 2 give 1.5. In any other case the saved scale comes back.
        if(Input.GetAxisRaw("Jump") > 0 && body.velocity.y <= 0 && wallJumping == false)
        {
                isFlying = true;
                body.gravityScale = gravity / gravityDivisor;
        }
        else
        {
                body.gravityScale = gravity;
                isFlying = false;
        }
    }

    //Double jump mechanic
    void doubleJump()
    {
        if (canJump == false && hasDoubleJumped == false && Input.GetButtonDown("Jump"))
        {
                Jump.Play();
                hasDoubleJumped = true;
                // Vertical speed is cleared first so the second jump gets the same impulse
                // whatever the fall speed; the result is then capped at maxJumpSpeed.
                body.velocity = new Vector2(body.velocity.x, 0);

                body.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
                if (body.velocity.y > maxJumpSpeed)
                {
                    body.velocity = new Vector2(body.velocity.x, maxJumpSpeed);
                }
        }
    }

    void dash()
    {
        // A dash needs ground, a held direction and an expired cooldown. For example, with
        // coolDown 1, a dash at t = 5 blocks the next one until after t = 6.
        if (Time.time > coolDownCounter && canJump && (Input.GetButtonDown("Fire2") && Input.GetAxisRaw("Horizontal") != 0))
        {
            // Horizontal speed is zeroed so the impulse alone sets the dash speed, whatever the
            // earlier motion.
            body.velocity = new Vector2(0, body.velocity.y);
            coolDownCounter = Time.time + coolDown;
            body.AddForce(new Vector2(dashForce * Input.GetAxisRaw("Horizontal"), 0), ForceMode2D.Impulse);
        }
    }

    void wallJump()
    {
        if (wallJumping == true)
        {
            // Vertical speed is cleared before each wall jump impulse, so the height does not
            // depend on how fast the player was sliding.
            Vector2 aux = new Vector2(body.velocity.x, 0);
            
            // A jump off the left wall goes up-left or up-right, following the held direction.
            if (Input.GetButtonDown("Jump") && Input.GetAxis("Horizontal") < 0 && leftWallJumping)
            {
                body.velocity = aux;
                body.AddForce(new Vector2(-1, 1) * wallImpulse, ForceMode2D.Impulse);
            }
            if (Input.GetAxisRaw("Horizontal") > 0 && Input.GetButtonDown("Jump") && leftWallJumping)
            {
                body.velocity = aux;
                body.AddForce(new Vector2(1, 1) * wallImpulse, ForceMode2D.Impulse);
            }
            if ((rightWallJumping && Input.GetAxisRaw("Horizontal") > 0) || (rightWallJumping && Input.GetAxisRaw("Horizontal") < 0))
            {
                // Holding either direction against the right wall caps the fall speed at
                // wallFallingVelocity; for example, a value of 2 turns a fall of -6 into -2.
                if (body.velocity.y < -1* wallFallingVelocity)
                {
                    body.velocity = new Vector2(body.velocity.x, -1f * wallFallingVelocity);
                }
            }
        }
    }

    //flips the Sprite
    void flip()
    {
        movingRight = !movingRight;
        transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    //Addapted friction to the body
    void Friction()
    {
        if(body.velocity.x > 1 && canJump && Input.GetAxisRaw("Horizontal") == 0)
        {
            body.AddForce(new Vector2(-friction, 0));
        }
        else if(body.velocity.x < -1 && canJump && Input.GetAxisRaw("Horizontal") == 0)
        {
            body.AddForce(new Vector2(friction, 0));
        }

        // With no input, a speed below 1 in either direction snaps to zero instead of creeping.
        // The force branches above only act beyond that threshold and only on the ground.
        if(body.velocity.x < 1 && body.velocity.x > -1 && Input.GetAxisRaw("Horizontal") == 0)
        {
            body.velocity = new Vector2(0, body.velocity.y);
        }
    }


    public bool isGrounded()
    {
        return canJump;
    }

    public void setBodySpeed(float velocityX, float velocityY)
    {
        body.velocity = new Vector2(velocityX, velocityY);
    }

    public float getBodySpeedX()
    {
        return body.velocity.x;
    }
    public float getBodySpeedY()
    {
        return body.velocity.y;
    }

    public void setForce(float forceX, float forceY)
    {
        body.AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
    }

    public bool IsFollowing()
    {
        return isFollowing;
    }

    public void addForce(float x, float y)
    {
        body.AddForce(new Vector2(x, y));
    }

    public void setVelocity(float vel)
    {
        velocity = vel;
    }
    public float getVelocity()
    {
        return velocity;
    }

    public void die()
    {
        // Setting alive to false stops both update loops from reading input. The body turns static
        // after 1.5 seconds, so it no longer moves.
        Invoke("turnStatic", 1.5f);
        alive = false;
        ani.Play("Dying");
        ani.SetBool("Dead", true);
    }
    public void turnStatic(){
        body.bodyType = RigidbodyType2D.Static;
    }
}
