/*
 * Fills in the win screen: it shows the level number from PlayerPrefs, counts the score up in a
 * coroutine and shows up to three stars. The static Instance is set in Start, so callers reach
 * UpdateView through it only after this object has started. NextLevel shows an interstitial ad,
 * saves the incremented level and loads the scene named after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinMenuController : MonoBehaviour
{
    private static WinMenuController instance;
    public Text levelText;
    public Text scoreText;
    public GameObject star1, star2, star3;

    public static WinMenuController Instance
    {
        get { return instance; }
    }

    void Start()
    {
        instance = this;
    }

    public void UpdateView(int score, int star)
    {
        levelText.text = "LEVEL " + PlayerPrefs.GetInt("CurrentLevel");
        // The count-up steps by score/100, at least 1. For example, 2550 climbs by 25 and lands
        // exactly on 2550 because of the Mathf.Min in SetScore.
        StartCoroutine(SetScore(0, Mathf.Max(1, score / 100), score));

        // Each star shows when the count is at or above its index; a count of 0 or less hides all
        // three.
        if (star >= 1)
        {
            star1.SetActive(true);
        }
        else
        {
            star1.SetActive(false);
        }

        if (star >= 2)
        {
            star2.SetActive(true);
        }
        else
        {
            star2.SetActive(false);
        }

        if (star >= 3)
        {
            star3.SetActive(true);
        }
        else
        {
            star3.SetActive(false);
        }
    }

    IEnumerator SetScore(int shownScore, int step, int score)
    {
        string padding = string.Empty;
        // The padding is picked from the value shown, so every text is 7 characters. For example,
        // 2550 shows "0002550".
        if (shownScore < 10)
        {
            padding = "000000";
        }
        else if (shownScore < 100)
        {
            padding = "00000";
        }
        else if (shownScore < 1000)
        {
            padding = "0000";
        }
        else if (shownScore < 10000)
        {
            padding = "000";
        }
        else if (shownScore < 100000)
        {
            padding = "00";
        }
        else if (shownScore < 1000000)
        {
            padding = "0";
        }
        else
        {
            padding = string.Empty;
        }


        scoreText.text = padding + shownScore;
        yield return new WaitForSeconds(0.01f);
        // Each step starts a new coroutine instead of looping, and the chain stops once the shown
        // value reaches score; a score of 0 is shown once.
        if (shownScore < score)
        {
            StartCoroutine(SetScore(Mathf.Min(shownScore + step, score), step, score));
        }
    }

    public void NextLevel()
    {
        AdmobController.Instance.ShowInterstitial();
        int level = PlayerPrefs.GetInt("CurrentLevel") + 1;
        PlayerPrefs.SetInt("CurrentLevel", level);
        // Scene names must be "level" plus the number; for example, level 4 loads "level4".
        SceneManager.LoadScene("level" + level);
    }
}
