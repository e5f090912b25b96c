/*
 * Holds the level's shared state: the respawn point, a countdown shown as whole seconds, and a
 * death count. Start takes the ball's start position as the first respawn point. RespawnPlayer
 * counts a death only if the ball is not already dead, and one second later puts it back at the
 * checkpoint at rest. Wingame shows the win menu and, a frame later, passes it the score and a
 * star count of three minus deaths, never below zero: one death gives 2 stars, four give 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    private static GameController instance;
    public int count;
    public Text countdownText;
    public GameObject winMenu;
    private PlayerController player;
    private float timeLeft;
    private int deaths;

    public static GameController Instance
    {
        get { return instance; }
    }

    public Vector3 CurrentCheckpoint { get; set; }

    void Start()
    {
        instance = this;
        player = FindObjectOfType<PlayerController>();
        CurrentCheckpoint = player.transform.position;
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            // The text rounds up. With a 3 s countdown, one 0.02 s frame leaves 2.98, which shows
            // "3". At zero or below the text is emptied and the countdown stops updating.
            countdownText.text = timeLeft > 0 ? Mathf.CeilToInt(timeLeft).ToString() : string.Empty;
        }
    }

    public void Countdown(float seconds)
    {
        timeLeft = seconds;
    }

    /// <summary>
    /// Called just before the die animation is triggered; a ball that is already dead is not counted
    /// again.
    /// </summary>
    public void RespawnPlayer()
    {
        if (!player.IsDie)
        {
            deaths++;
            StartCoroutine(Respawn());
        }
    }

    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(1f);
        player.Die();
        player.transform.position = CurrentCheckpoint;
        player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        if (player.IsDefault)
        {
            player.ChangeBig();
        }
        else
        {
            player.ChangeSmall();
        }
        player.IsDie = false;
    }

    public void Wingame()
    {
        winMenu.SetActive(true);
        StartCoroutine(ShowWinMenu());
    }

    IEnumerator ShowWinMenu()
    {
        // WinMenuController sets its Instance in Start, which runs in the next frame.
        yield return null;
        WinMenuController.Instance.UpdateView(GameDataController.Instance.score, Mathf.Max(0, 3 - deaths));
    }
}
