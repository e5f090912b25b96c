/*
 * Drives the player ball from arrow-key input by writing velocity on its Rigidbody2D each frame,
 * and tracks ground contact with an overlap circle. Other components change its state through
 * public methods: size swaps, a timed speed boost, timed flying, a spring jump force and a timed
 * gravity flip. Both size and flip set jumpForce, so ChangeBig, ChangeSmall and DefaultPlayer pick
 * its value from isBig and isReverse. Die clears input flags and the flip timer and returns the
 * ball to normal gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private bool isMoveLeft;
    private bool isMoveRight;
    public bool isJump;
    private bool isJumping;
    private bool isGround;
    private bool isDie;
    private bool isFly;
    public bool isReverse;
    public bool isBig;
    public bool defaultStateBig;
    public Transform groundCheck;
    private Vector3 groundCheckDefault;
    public LayerMask whatIsGround;
    public GameObject bounceSmall;
    public GameObject bounceBig;
    private float jumpForce;
    private float speed = 5.5f;
    private float timeReverse;
    private Rigidbody2D myRigidbody;

    public bool IsDefault
    {
        get { return defaultStateBig; }
    }

    public bool IsDie
    {
        get { return isDie; }
        set { isDie = value; }
    }

    void Start()
    {
        // Records the starting size, which IsDefault exposes.
        defaultStateBig = isBig;
        groundCheckDefault = groundCheck.localPosition;
        myRigidbody = GetComponent<Rigidbody2D>();

        if (isBig)
        {
            // Big balls jump harder: 15 against 12.5 for small ones.
            jumpForce = 15f;
        }
        else
        {
            jumpForce = 12.5f;
        }
    }

    void Update()
    {
        if (!isDie)
        {
            // Holding an arrow sets a flag; releasing either arrow clears both move flags and the
            // horizontal velocity.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                MoveLeft();
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                MoveRight();
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                StopMove();
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                StopMove();
            }


            if (Input.GetKey(KeyCode.UpArrow))
            {
                Jump();
            }
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                JumpUp();
            }

            // While flying, holding Up sets upward velocity every frame. Otherwise a jump is
            // queued only if the previous frame's ground check found ground.
            if (isJump)
            {
                if (isFly)
                {
                    myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpForce);
                }
                else if (isGround)
                {
                    isJumping = true;
                }

            }

            if (isMoveLeft)
            {
                myRigidbody.velocity = new Vector2((-1) * speed, myRigidbody.velocity.y);
                bounceSmall.transform.Rotate(0, 0, Time.deltaTime * 500f);
            }
            // The big ball spins from actual velocity, so it also rolls when it is pushed rather
            // than steered.
            if (myRigidbody.velocity.x > 0)
            {
                bounceBig.transform.Rotate(0, 0, (-1) * Time.deltaTime * 500f);
            }
            if (myRigidbody.velocity.x < 0)
            {
                bounceBig.transform.Rotate(0, 0, Time.deltaTime * 500f);
            }

            if (isMoveRight)
            {
                myRigidbody.velocity = new Vector2(speed, myRigidbody.velocity.y);
                bounceSmall.transform.Rotate(0, 0, (-1) * Time.deltaTime * 500f);
            }

            // The queued jump is applied once and then cleared, so holding Up only re-queues it
            // after ground is detected again.
            if (isJumping)
            {
                isJumping = false;
                myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpForce);
            }

            // Runs after the jump step, so its result feeds the next frame's jump decision.
            isGround = Physics2D.OverlapCircle(groundCheck.position, 0.1f, whatIsGround);

            // When the flip timer runs out, DefaultPlayer restores gravity and clears isReverse,
            // so this branch runs only once.
            if (timeReverse > 0)
            {
                timeReverse -= Time.deltaTime;
            }
            else if (isReverse)
            {
                DefaultPlayer();
            }
        }

    }

    public void MoveLeft()
    {
        isMoveLeft = true;
    }

    public void MoveRight()
    {
        isMoveRight = true;
    }

    public void Jump()
    {
        isJump = true;
    }

    public void JumpUp()
    {
        isJump = false;
        myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
    }

    public void StopMove()
    {
        isMoveLeft = false;
        isMoveRight = false;
        myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
    }

    public void SmallBallDie()
    {
        isDie = true;
        bounceSmall.GetComponent<Animator>().SetTrigger("isDie");
    }

    public void BigBallDie()
    {
        isDie = true;
        bounceBig.GetComponent<Animator>().SetTrigger("isDie");
    }

    public void ChangeBig()
    {
        isBig = true;
        // While the ball is flipped, jumpForce keeps the flipped value; DefaultPlayer restores the
        // size-based force later.
        if (!isReverse)
        {
            jumpForce = 15f;
        }
        speed = 6f;
        bounceSmall.SetActive(false);
        bounceBig.SetActive(true);
    }

    public void ChangeSmall()
    {
        isBig = false;
        if (!isReverse)
        {
            jumpForce = 12.5f;
        }    
        speed = 5.5f;
        bounceSmall.SetActive(true);
        bounceBig.SetActive(false);
    }

    public void PowerUp()
    {
        speed = 7;
        // The boost lasts 3 s, matching the countdown; PowerDown then sets the speed for whatever
        // size the ball has by then.
        GameController.Instance.Countdown(3f);
        StartCoroutine(PowerDown());
    }

    public void Flying()
    {
        isFly = true;
        GameController.Instance.Countdown(8f);
        StartCoroutine(EndFlying());
    }

    IEnumerator EndFlying()
    {
        yield return new WaitForSeconds(8f);
        isFly = false;
    }

    IEnumerator PowerDown()
    {
        yield return new WaitForSeconds(3f);
        speed = isBig ? 6f : 5.5f;
    }

    public void Spring(float force)
    {
        // Holds until a size change while not flipped, or DefaultPlayer, resets the jump force.
        jumpForce = force;
    }

    public void PlayerReverse()
    {
        if (!isReverse)
        {
            isReverse = true;
            // Negative gravity and a negative jump force flip the ball. The ground check moves 1.5
            // units up locally so it senses the surface that now acts as the floor.
            myRigidbody.gravityScale = -1f;
            jumpForce = -8f;
            groundCheck.transform.localPosition = new Vector3(groundCheck.transform.localPosition.x, groundCheck.transform.localPosition.y + 1.5f, groundCheck.transform.localPosition.z);
            timeReverse = 13f;
            GameController.Instance.Countdown(timeReverse);
        }
    }

    public void Die()
    {
        isMoveLeft = false;
        isMoveRight = false;
        isJump = false;
        isFly = false;
        timeReverse = 0;
        // Restores gravity and the ground check at once instead of waiting for Update's timer
        // branch.
        DefaultPlayer();
    }

    public void DefaultPlayer()
    {
        isReverse = false;
        myRigidbody.gravityScale = 2;
        // The jump force follows the current size, for example 15 when big.
        jumpForce = isBig ? 15f : 12.5f;
        groundCheck.transform.localPosition = groundCheckDefault;
    }
}
