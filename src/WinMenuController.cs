using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinMenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so Instance is null until this object's Start has run.
    /// </summary>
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
        // The step is 1% of the score, at least 1. A score of 2550 counts up by 25, about 100
        // steps of 0.01 s each.
        StartCoroutine(SetScore(0, Mathf.Max(1, score / 100), score));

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

    IEnumerator SetScore(int scoreAdd, int add, int score)
    {
        string tmp = string.Empty;
        // The padding is picked from the value shown, so every text is 7 characters. For example,
        // 2550 shows "0002550".
        if (scoreAdd < 10)
        {
            tmp = "000000";
        }
        else if (scoreAdd < 100)
        {
            tmp = "00000";
        }
        else if (scoreAdd < 1000)
        {
            tmp = "0000";
        }
        else if (scoreAdd < 10000)
        {
            tmp = "000";
        }
        else if (scoreAdd < 100000)
        {
            tmp = "00";
        }
        else if (scoreAdd < 1000000)
        {
            tmp = "0";
        }
        else
        {
            tmp = string.Empty;
        }


        scoreText.text = tmp + scoreAdd;
        yield return new WaitForSeconds(0.01f);
        if (scoreAdd < score)
        {
            // Min clamps the last step, so the count always ends exactly on the score.
            StartCoroutine(SetScore(Mathf.Min(scoreAdd + add, score), add, score));
        }
    }

    public void NextLevel()
    {
        AdmobController.Instance.ShowInterstitial();
        // A scene named "level" plus the next number must be in the build for the load to work.
        int level = (PlayerPrefs.GetInt("CurrentLevel")) + 1;
        PlayerPrefs.SetInt("CurrentLevel", level);
        SceneManager.LoadScene("level" + level);
    }
}
