using UnityEngine;

public class LifeController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioController.Instance.ItemSound();
         
            GameDataController.Instance.AddScore(1000, "life");
            Destroy(gameObject);
        }
    }
}
