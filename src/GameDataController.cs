using UnityEngine;

public class GameDataController : MonoBehaviour
{
    private static GameDataController instance;
    public int score;
    private int circles;

    public static GameDataController Instance
    {
        get { return instance; }
    }

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Adds to the level's score; once every ring of the level has added, the gate opens.
    /// </summary>
    public void AddScore(int score, string name)
    {
        this.score += score;
        if (name == "circle" && ++circles == FindObjectsOfType<CircleController>().Length)
        {
            FindObjectOfType<GateController>().UnlockGate();
        }
    }
}
