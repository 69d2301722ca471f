/*
 * Wires the main menu's start button: a press plays a confirm sound, fades the FadeScreen image in
 * over 0.3 seconds, and loads GameScene only after that fade ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainMenuManager : MonoBehaviour
{
    public Button StartGameButton;
    public Canvas Canvas;

    private void Awake()
    {
        StartGameButton.onClick.AddListener(StartGame);
    }

    public void StartGame()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(FadeScreen.FadeImage.DOFade(1f, 0.3f));
        mySequence.AppendCallback(() => SceneManager.LoadScene("GameScene"));

    }

}
