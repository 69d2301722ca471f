/*
 * Each heart whose collider enters the score box adds one to Score and its text. Once GridManager
 * reports the game finished and no HeartParticle is left under ScoreTextContainer, Update saves
 * the highscore and shows the window. HighscoreSaved keeps that from happening again on later
 * frames.
 */
using TMPro;
using UnityEngine;

public class TotalScore : MonoBehaviour
{
    public TextMeshProUGUI ScoreText;
    public GridManager GridManager;

    public int Score { get; set; }
    public bool HighscoreSaved { get; set; }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HeartParticle heart = collision.GetComponent<HeartParticle>();
        if (heart != null)
        {
            Score++;
            ScoreText.text = Score.ToString();
            heart.AddAnimation();
        }
    }

    private void Update()
    {
        // Once the last card is played and its last hearts have arrived
        if (GridManager.IsGameFinished && !HighscoreSaved &&
            GridManager.ScoreTextContainer.GetComponentsInChildren<HeartParticle>().Length == 0)
        {
            HighscoreSaved = true;
            GridManager.SaveHighscore();
            GridManager.HighscoreWindow.ShowHighscore();
        }
    }
}
