using UnityEngine;

public class GateController : MonoBehaviour
{
    public GameObject gateLock;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UnlockGate()
    {
        gateLock.GetComponent<GameObjectMove>().isMove = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioController.Instance.ItemSound();
            GameController.Instance.Wingame();
        }
    }
}
