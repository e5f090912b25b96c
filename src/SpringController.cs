/*
 * Bounces the player: while it is not jumping, Update calls Spring with a base force set by size
 * and reversal, and each collision mid-jump springs it again with a bonus growing by 1.5.
 */
using UnityEngine;

public class SpringController : MonoBehaviour
{
    float jumpForce= 12f;
    float time;
    private float increJumpForce;
    PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        increJumpForce = 0f;
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            
        }
        
        if (!player.isJump)
        {
            increJumpForce = 0;
            if (player.isBig == true)
            {
                jumpForce = 15;
            }
            else
            {
                jumpForce = 12.5f;
            }
            // Checked last so reversal overrides size: a big reversed player gets -8, not 15.
            if (player.isReverse == true)
            {
                jumpForce = -8f;
            }
            player.Spring(jumpForce);
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            time = 3f;

            if (player.isJump)
            {
                // For a small player the first hit gives 14 and the second 15.5, until Update
                // resets the bonus.
                increJumpForce += 1.5f;
                player.Spring(jumpForce+increJumpForce);
            }
        }
    }
    
}
