/*
 * Changes the player's gravity inside water, so a big player floats upward and a small one sinks.
 * Every water object shares GameController.Instance.count, which rises and falls as a big player
 * enters and exits, and FixedUpdate stops the player and restores gravity 2 once it reaches zero.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
    bool isInWater;
    PlayerController player;
    bool isStop;
    bool isAddForce;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }
    private void FixedUpdate()
    {
        if (isInWater)
        {
            isStop = false;
            if (player.isBig)
            {
                player.GetComponent<Rigidbody2D>().gravityScale = -1;
            }
            else
            {
                player.GetComponent<Rigidbody2D>().gravityScale = 2;
                // Zeroing the shared count makes the reset below run in this same step.
                GameController.Instance.count = 0;
            }
        }
        // isStop limits the reset to once per stay, so a big player in two overlapping volumes has
        // count 2 and is released only after leaving both.
        if (GameController.Instance.count <= 0 && !isStop)
        {
            isInWater = false;
            isStop = true;
            isAddForce = false;
            player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            player.GetComponent<Rigidbody2D>().gravityScale = 2;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {

            if (player.isBig)
            {

                isInWater = true;
                GameController.Instance.count++;
            }
            
            player.Spring(9f);
        }
    }
    
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (player.isBig)
            {
                if (GameController.Instance.count <= 0)
                {

                    isInWater = false;
                    player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                }
                
                GameController.Instance.count--;
            }
            
            player.Spring(12f);
        }
    }
}
