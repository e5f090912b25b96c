/*
 * When a Player-tagged object physically collides with this object, the player is switched to its
 * small form through PlayerController.ChangeSmall.
 */
using UnityEngine;

public class BridgeController : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<PlayerController>().ChangeSmall();
        }
    }
}
