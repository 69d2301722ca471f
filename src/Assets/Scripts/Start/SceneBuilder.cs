/*
 * Holds the helpers both scene builders use, plus the name-to-builder table the host runs. Make is
 * the base that every other helper calls: it creates a named object, parents it, then sets its
 * world position and size. AddImage, AddText and AddButton layer components on top of it, and
 * MakeCanvas, AddFadeScreen and AddSettingsMenu assemble larger pieces from these. Because the
 * position is set after parenting, children take absolute screen positions rather than offsets
 * from their parent.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Builds what Unity's scene files hold: game objects with their components and wired fields.
// Positions are screen pixels of the portrait 540x960 screen, from the bottom left.
public static class SceneBuilder
{
    /// <summary>
    /// Maps scene names to builders; Program starts the host on "MainMenuScene", and GameScene is
    /// the other entry.
    /// </summary>
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        ["MainMenuScene"] = MainMenuScene.Build,
        ["GameScene"] = GameScene.Build,
    };

    static Sprite _blank;

    // Placeholder art for the images that have no sprite file
    public static Sprite Blank => _blank ??= Sprite.Create(new Texture2D(4, 4) { name = "Blank" }, new Rect(0, 0, 4, 4), Vector2.zero);

    /// <summary>
    /// With a null parent the object stays a root, as the canvas does. SetParent runs before the
    /// position is set, so x and y are world coordinates: a child made at (270, 1440) under a
    /// parent at (270, 1440) ends up with a local offset of zero.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y, float width, float height)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }
        gameObject.transform.position = new Vector3(x, y, 0);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
        return gameObject;
    }

    /// <summary>
    /// A null sprite falls back to the shared Blank, and images catch the pointer unless
    /// raycastTarget is false.
    /// </summary>
    public static Image AddImage(GameObject gameObject, Sprite sprite = null, bool raycastTarget = true)
    {
        Image image = gameObject.AddComponent<Image>();
        image.sprite = sprite ?? Blank;
        image.raycastTarget = raycastTarget;
        return image;
    }

    /// <summary>
    /// The label goes on a new child object with the given name, not on the parent itself.
    /// </summary>
    public static TextMeshProUGUI AddText(string name, Transform parent, float x, float y, float width, float height, string text)
    {
        TextMeshProUGUI label = Make(name, parent, x, y, width, height).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The label child is named after the button plus "Text" and shares its rect, for example
    /// StartGameButtonText. ButtonComponent gets a 0.9 scale-down value, and the Button is added
    /// last and returned.
    /// </summary>
    public static Button AddButton(string name, Transform parent, float x, float y, float width, float height, string label)
    {
        GameObject button = Make(name, parent, x, y, width, height);
        AddImage(button);
        button.AddComponent<ButtonComponent>().ScaleDownValue = 0.9f;
        AddText(name + "Text", button.transform, x, y, width, height, label);
        return button.AddComponent<Button>();
    }

    public static Transform MakeCanvas()
    {
        GameObject canvas = Make("Canvas", null, 270, 480, Screen.width, Screen.height);
        canvas.tag = "Canvas";
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    public static void AddFadeScreen(Transform canvas)
    {
        GameObject fade = Make("FadeScreen", canvas, 270, 480, Screen.width, Screen.height);
        AddImage(fade, raycastTarget: false).color = new Color(0, 0, 0);
        fade.AddComponent<FadeScreen>();
    }

    // The settings menu of both scenes: its pause button, and the menu itself off screen above, with its pages.
    public static MainPauseMenu AddSettingsMenu(Transform canvas)
    {
        // Top right corner: a centre of (500, 915) with a 60x60 size leaves 10 pixels to the right
        // and 15 above on the 540x960 screen.
        Button pauseButton = AddButton("PauseButton", canvas, 500, 915, 60, 60, "II");
        pauseButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);

        // Centred at y 1440 and 640 tall, the menu spans 1120 to 1760, wholly above the 960-high
        // screen.
        GameObject menuObject = Make("MainPauseMenu", canvas, 270, 1440, 440, 640);
        AddImage(menuObject);
        menuObject.AddComponent<BoxCollider2D>().size = new Vector2(440, 640);
        MainPauseMenu menu = menuObject.AddComponent<MainPauseMenu>();
        Transform m = menuObject.transform;
        menu.PauseButton = pauseButton;
        // Nine buttons 60 apart, from y 1680 down to 1200, all inside the menu's 1120 to 1760
        // span.
        menu.SoundButton = AddButton("SoundButton", m, 270, 1680, 300, 52, "Sound On");
        menu.MusicButton = AddButton("MusicButton", m, 270, 1620, 300, 52, "Music On");
        menu.TutorialButton = AddButton("TutorialButton", m, 270, 1560, 300, 52, "Tutorial");
        menu.RestartButton = AddButton("RestartButton", m, 270, 1500, 300, 52, "Restart");
        menu.QuitButton = AddButton("QuitButton", m, 270, 1440, 300, 52, "Main Menu");
        menu.HighscoresButton = AddButton("HighscoresButton", m, 270, 1380, 300, 52, "Highscores");
        menu.SpecialThanksButton = AddButton("SpecialThanksButton", m, 270, 1320, 300, 52, "Special Thanks");
        menu.PrivacyButton = AddButton("PrivacyButton", m, 270, 1260, 300, 52, "Privacy Policy");
        menu.ExitMenuButton = AddButton("ExitMenuButton", m, 270, 1200, 300, 52, "Close");

        // Each page has the menu's exact centre and size, covering it, and starts inactive.
        menu.SpecialThanksPage = Make("SpecialThanksPage", m, 270, 1440, 440, 640);
        AddImage(menu.SpecialThanksPage);
        menu.NameBox = AddText("NameBox", menu.SpecialThanksPage.transform, 270, 1400, 400, 300,
            "Special thanks to\n\nour families\nour friends\nour testers\nand you, for playing!").gameObject;
        menu.ReturnSpecialThanksButton = AddButton("ReturnSpecialThanksButton", menu.SpecialThanksPage.transform, 270, 1180, 300, 52, "Return");
        menu.SpecialThanksPage.SetActive(false);

        menu.HighscoresPage = Make("HighscoresPage", m, 270, 1440, 440, 640);
        AddImage(menu.HighscoresPage);
        Highscores highscores = menu.HighscoresPage.AddComponent<Highscores>();
        highscores.Highscore1 = AddText("Highscore1", menu.HighscoresPage.transform, 270, 1640, 300, 100, "").gameObject;
        highscores.Highscore2 = AddText("Highscore2", menu.HighscoresPage.transform, 270, 1520, 300, 100, "").gameObject;
        highscores.Highscore3 = AddText("Highscore3", menu.HighscoresPage.transform, 270, 1400, 300, 100, "").gameObject;
        foreach (GameObject text in new[] { highscores.Highscore1, highscores.Highscore2, highscores.Highscore3 })
        {
            text.AddComponent<RichTextEnabled>();
        }
        menu.ReturnHighscoresButton = AddButton("ReturnHighscoresButton", menu.HighscoresPage.transform, 270, 1180, 300, 52, "Return");
        menu.HighscoresPage.SetActive(false);
        return menu;
    }
}
