/*
 * Shows the end-of-game score panel. Awake finds the tagged GridManager and wires up the two
 * buttons. ShowHighscore relies on that lookup, so it must run after Awake; it plays a sound,
 * fills both texts and slides the panel to the grid centre.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class HighscoreWindow : MonoBehaviour
{
    public Button ReplayButton;
    public Button QuitButton;

    public TextMeshProUGUI Score;
    public TextMeshProUGUI HighestScore;
    public GridManager GridManager { get; set; }


    private void Awake()
    {
        // If no object carries the GridManager tag this returns null, and the next line throws.
        GameObject gridManager = GameObject.FindGameObjectWithTag("GridManager");
        GridManager = gridManager.GetComponent<GridManager>();

        ReplayButton.onClick.AddListener(Replay);
        QuitButton.onClick.AddListener(Quit);

    }

    public void ShowHighscore()
    {
        FmodMusicManager.PlaySound(SoundName.Victory);
        Score.text = GridManager.TotalScore.Score.ToString();
        // PlayerPrefs.GetInt returns 0 if this key was never saved.
        HighestScore.text = PlayerPrefs.GetInt("Highscore1").ToString();

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(transform.DOMove(GridManager.GridCenterPos, 1f));

    }

    public void Replay()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void Quit()
    {
        SceneManager.LoadScene("MainMenuScene");
    }
}
