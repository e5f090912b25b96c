/*
 * Acts as a deadly obstacle: a player collision plays the death sound, requests a respawn, then
 * runs the small- or big-ball death on the colliding object.
 */
using UnityEngine;

public class PowerPoleController : MonoBehaviour
{
    PlayerController player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioController.Instance.PlayerDieSound();

            GameController.Instance.RespawnPlayer();

            // Size is read from the PlayerController cached in Start, not from the colliding
            // object.
            if (!player.isBig)
            {
                other.gameObject.GetComponent<PlayerController>().SmallBallDie();
            }
            else if (player.isBig)
            {
                other.gameObject.GetComponent<PlayerController>().BigBallDie();
            }
        }

    }
}
