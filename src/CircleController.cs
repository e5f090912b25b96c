/*
 * Activates once when the player enters the trigger: it plays a sound, greys each child sprite and
 * awards 500 points.
 */
using UnityEngine;

public class CircleController : MonoBehaviour
{
    private bool isActive;

	void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player") && !isActive)
        {
            isActive = true;
            AudioController.Instance.CircleSound();
            // Iterating a Transform visits its direct children, and each one must have a
            // SpriteRenderer.
            foreach(Transform tile in transform)
            {
                tile.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
            GameDataController.Instance.AddScore(500, "circle");
        }
    }
}
