/*
 * Drives the in-game pause panel. The pause button slides the panel to the canvas's Y position. A
 * second press, the close button or a click outside the panel slides it back up by one screen
 * height. From the panel the player can restart, return to the main menu or start the tutorial;
 * each of these fades the FadeScreen image in, writes the FirstPlay preference and then loads a
 * scene. The panel also toggles sound and music through GameContext flags and FmodMusicManager
 * VCAs, and opens the credits and highscores pages. IsGamePaused is set on opening and cleared
 * only after the closing slide finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MainPauseMenu : MonoBehaviour
{
    public Button PrivacyButton;
    public Button PauseButton;
    public Button QuitButton;
    public Button RestartButton;
    public Button SoundButton;
    public Button MusicButton;
    public Button TutorialButton;
    public Button ExitMenuButton;
    public Button SpecialThanksButton;
    public Button ReturnSpecialThanksButton;
    public Button HighscoresButton;
    public Button ReturnHighscoresButton;
    public GameObject SpecialThanksPage;
    public GameObject HighscoresPage;
    public GameObject NameBox;

    public Vector2 NameBoxPos;
    /// <summary>
    /// Created once in Start and reused, so each Credits call appends another scroll tween to it.
    /// </summary>
    public Sequence CreditSequence;

    public Canvas CanvasObject { get; private set; }
    public AudioManager AudioManager { get; private set; }
    public bool IsGamePaused { get; private set; }
    public Vector2 TouchPosition { get; private set; }
    public Touch Touch { get; private set; }

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        // Fades the screen-cover image out over 0.3 seconds to reveal the scene; the
        // scene-changing methods fade it back in before loading.
        mySequence.Append(FadeScreen.FadeImage.DOFade(0f, 0.3f));

        CreditSequence = DOTween.Sequence();

        PauseButton.onClick.AddListener(PauseGame);
        QuitButton.onClick.AddListener(QuitGame);
        PrivacyButton.onClick.AddListener(PrivacyPolicy);
        ExitMenuButton.onClick.AddListener(() => ExitMenu());
        SoundButton.onClick.AddListener(SoundToggle);
        MusicButton.onClick.AddListener(MusicToggle);
        TutorialButton.onClick.AddListener(StartTutorial);
        RestartButton.onClick.AddListener(RestartGame);

        SpecialThanksButton.onClick.AddListener(Credits);
        ReturnSpecialThanksButton.onClick.AddListener(() => ReturnCredits());

        HighscoresButton.onClick.AddListener(Highscores);
        ReturnHighscoresButton.onClick.AddListener(() => ReturnHighscores());

        // CanvasObject stays null until Start runs. The slide and scroll distances depend on its
        // position, scale factor and pixel height.
        GameObject canvObject = GameObject.FindGameObjectWithTag("Canvas");
        CanvasObject = canvObject.GetComponent<Canvas>();

        // Applies the stored GameContext sound and music settings to the VCAs and button labels as
        // soon as the scene opens.
        CheckSound();
        CheckMusic();
    }

    void Update()
    {
        CheckClickOutsideMenu();
    }

    public void RestartGame()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);
        // StartTutorial writes 1 before the same reload, so the next GameScene can tell the two
        // paths apart.
        PlayerPrefs.SetInt("FirstPlay", 0);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(FadeScreen.FadeImage.DOFade(1f, 0.3f));
        mySequence.AppendCallback(() => SceneManager.LoadScene("GameScene"));

    }

    public void Credits()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        // Making the page the last sibling draws it above the other children of its parent.
        SpecialThanksPage.transform.SetAsLastSibling();
        SpecialThanksPage.SetActive(true);

        // Scrolls the name list up 780 canvas units over 40 seconds; at a scale factor of 1.5 that
        // is 1170 pixels.
        CreditSequence.Append(NameBox.transform.DOMove(new Vector2(NameBox.transform.position.x,
                                                              NameBox.transform.position.y + 780 * CanvasObject.scaleFactor), 40));
    }

    public void ReturnCredits(bool sound = true)
    {
        // The sound flag lets ExitMenu close this page silently.
        if(sound == true)
        {
            FmodMusicManager.PlaySound(SoundName.ButtonCancel);
        }

        // Pausing and then rewinding the NameBox tweens puts the list back where its scroll
        // started.
        NameBox.transform.DOPause();
        NameBox.transform.DORewind();

        SpecialThanksPage.SetActive(false);
    }

    public void Highscores()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        HighscoresPage.transform.SetAsLastSibling();
        HighscoresPage.SetActive(true);
    }

    public void ReturnHighscores(bool sound = true)
    {
        if(sound == true)
        {
            FmodMusicManager.PlaySound(SoundName.ButtonCancel);
        }

        HighscoresPage.SetActive(false);
    }

    void StartTutorial()
    {
        PlayerPrefs.SetInt("FirstPlay", 1);

        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(FadeScreen.FadeImage.DOFade(1f, 0.3f));
        mySequence.AppendCallback(() => SceneManager.LoadScene("GameScene"));
    }

    public void PauseGame()
    {
        // A press while the panel is already open closes it instead of reopening it.
        if (IsGamePaused == false)
        {
            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(transform.DOMoveY(CanvasObject.transform.position.y, 0.5f));

            IsGamePaused = true;

            FmodMusicManager.PlaySound(SoundName.ButtonConfirm);
        }
        else
        {
            ExitMenu();
        }
    }

    public void SoundToggle()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        GameContext.SoundEnabled = !GameContext.SoundEnabled;

        CheckSound();
    }

    public void MusicToggle()
    {
        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        GameContext.MusicEnabled = !GameContext.MusicEnabled;

        CheckMusic();
    }

    /// <summary>
    /// The SFX VCA volume is set to 1 or 0 to match GameContext.SoundEnabled, and the button label
    /// is updated to agree; CheckMusic does the same for music.
    /// </summary>
    public void CheckSound()
    {
        if (GameContext.SoundEnabled == true)
        {
            FmodMusicManager.SFXVCA.setVolume(1);

            SoundButton.GetComponentInChildren<TextMeshProUGUI>().SetText("Sound On");
        }
        else if (GameContext.SoundEnabled == false)
        {
            FmodMusicManager.SFXVCA.setVolume(0);

            SoundButton.GetComponentInChildren<TextMeshProUGUI>().SetText("Sound Off");
        }
    }

    public void CheckMusic()
    {
        if (GameContext.MusicEnabled == true)
        {
            FmodMusicManager.MusicVCA.setVolume(1);
            
            MusicButton.GetComponentInChildren<TextMeshProUGUI>().SetText("Music On");
        }
        else if (GameContext.MusicEnabled == false)
        {
            FmodMusicManager.MusicVCA.setVolume(0);

            MusicButton.GetComponentInChildren<TextMeshProUGUI>().SetText("Music Off");
        }
    }

    /// <summary>
    /// Rewinds the credits scroll and slides the panel up by the canvas pixel height over 0.5
    /// seconds. Only after the slide does it silently close the highscores and credits pages and
    /// clear IsGamePaused. During that half second PauseGame still treats the game as paused.
    /// </summary>
    public void ExitMenu(bool sound = true)
    {
        NameBox.transform.DOPause();
        NameBox.transform.DORewind();

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(transform.DOMoveY(CanvasObject.transform.position.y + CanvasObject.pixelRect.height, 0.5f));
        mySequence.AppendCallback(() => ReturnHighscores(false));
        mySequence.AppendCallback(() => ReturnCredits(false));

        mySequence.AppendCallback(() => IsGamePaused = false);

        if(sound == true)
        {
            FmodMusicManager.PlaySound(SoundName.ButtonCancel);
        }
    }

    public void QuitGame()
    {
        // Resets FirstPlay to 0 before the fade and the load of MainMenuScene.
        PlayerPrefs.SetInt("FirstPlay", 0);

        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(FadeScreen.FadeImage.DOFade(1f, 0.3f));
        mySequence.AppendCallback(() => SceneManager.LoadScene("MainMenuScene"));
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.galretia.com/privacy-policy/");

        FmodMusicManager.PlaySound(SoundName.ButtonConfirm);

    }

    public void CheckClickOutsideMenu()
    {
        // Runs every frame from Update. Only the first touch and a left-button press in this frame
        // are tested. A point outside both the panel's collider bounds and the pause button's
        // collider bounds closes the menu without a sound. The pause button counts as inside so
        // that its own press does not close the menu at once.
        Collider2D mainPauseMenuCollider = gameObject.GetComponent<Collider2D>();
        Collider2D pauseButtonCollider = PauseButton.GetComponent<Collider2D>();

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (mainPauseMenuCollider.bounds.Contains(touch.position) || pauseButtonCollider.bounds.Contains(touch.position))
            {
                Debug.Log("Yes");
            }
            else
            {
                ExitMenu(false);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if(mainPauseMenuCollider.bounds.Contains(Input.mousePosition) || pauseButtonCollider.bounds.Contains(Input.mousePosition))
            {
                Debug.Log("Yes");
            }
            else
            {
                ExitMenu(false);
            }
        }
    }
}
