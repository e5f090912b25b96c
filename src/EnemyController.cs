/*
 * Moves an enemy back and forth along one axis and reverses it on contact with a Brick. On contact
 * with the player it triggers a respawn and plays the death animation that matches the player's
 * current size. Collision and trigger contacts are handled the same way, so the enemy works with
 * either collider type.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public bool isHorizontal;

    private PlayerController player;
    /// <summary>
    /// Either +1 or -1; each Brick contact flips it, which reverses travel.
    /// </summary>
    private int direction = 1;
    private float speed = 1.1f;


    void Start()
    {
        // Takes the first PlayerController found in the scene, which must exist before any player
        // contact.
        player = FindObjectOfType<PlayerController>();
    }

    void Update()
    {
        if (isHorizontal)
        {
            // Moves speed units per second along local x; at 1.1, a 0.5 s frame moves it 0.55
            // units.
            transform.Translate(new Vector3(1, 0, 0) * Time.deltaTime * speed * direction);
        }
        else
        {
            transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * speed * direction);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            GameController.Instance.RespawnPlayer();
            if (player.isBig)
            {
                player.BigBallDie();
            }
            else
            {
                player.SmallBallDie();
            }

        }

        if (other.gameObject.CompareTag("Brick"))
        {
            direction *= -1;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Brick"))
        {
            direction *= -1;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            GameController.Instance.RespawnPlayer();
            if (player.isBig)
            {
                player.BigBallDie();
            }
            else
            {
                player.SmallBallDie();
            }
        }
    }
}
