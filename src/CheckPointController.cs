/*
 * Unlocks a checkpoint the first time the player enters its trigger. It plays a sound, stores this
 * position as the respawn point, awards 500 points and swaps the locked visual for the unlocked
 * one.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
    public GameObject unlockeCheckpoint;
    public GameObject lockedCheckpoint;
    /// <summary>
    /// Stays true after the first entry, so any later entry does nothing.
    /// </summary>
    private bool isUnlocked;

	void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !isUnlocked)
        {
            isUnlocked = true;
            AudioController.Instance.ItemSound();
            GameController.Instance.CurrentCheckpoint = transform.position;
            GameDataController.Instance.AddScore(500, "checkpoint");
            unlockeCheckpoint.SetActive(true);
            lockedCheckpoint.SetActive(false);
        }
    }
}
