/*
 * Writes the three stored top scores, keys Highscore1 to Highscore3, into three TextMeshPro labels
 * on Awake. UpdateHighscores can be called again to refresh them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class Highscores : MonoBehaviour
{
    public GameObject Highscore1;
    public GameObject Highscore2;
    public GameObject Highscore3;

    void Awake()
    {
        UpdateHighscores();
    }

    public void UpdateHighscores()
    {
        // Each label is a bold heading, a blank line, then the score; a key never saved shows 0.
        Highscore1.GetComponent<TextMeshProUGUI>().text = "<b><size=42>1st</size></b>\n"
                                                          + "\n" + PlayerPrefs.GetInt("Highscore1");

        Highscore2.GetComponent<TextMeshProUGUI>().text = "<b><size=42>2nd</size></b>\n"
                                                + "\n" + PlayerPrefs.GetInt("Highscore2");

        Highscore3.GetComponent<TextMeshProUGUI>().text = "<b><size=42>3rd</size></b>\n"
                                                + "\n" + PlayerPrefs.GetInt("Highscore3");
    }

}
