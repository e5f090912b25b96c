using UnityEngine;

public class PowerController : MonoBehaviour
{
    public bool isFly;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (isFly)
            {
                other.gameObject.GetComponent<PlayerController>().Flying();
            }
            else
            {
                other.gameObject.GetComponent<PlayerController>().PowerUp();
            }
        }

    }
}
