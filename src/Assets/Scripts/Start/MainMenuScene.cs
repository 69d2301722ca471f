/*
 * Builds the main menu scene: a canvas with the title, a MainMenuManager given the canvas and
 * start button, and an ItchioLink holding its button. The shared settings menu and fade screen
 * from SceneBuilder come last.
 */
using UnityEngine;

public static class MainMenuScene
{
    public static void Build()
    {
        Transform canvas = SceneBuilder.MakeCanvas();
        SceneBuilder.AddText("Title", canvas, 270, 700, 400, 100, "Minikyns");

        MainMenuManager manager = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        manager.Canvas = canvas.GetComponent<Canvas>();
        manager.StartGameButton = SceneBuilder.AddButton("StartGameButton", canvas, 270, 420, 300, 80, "Start");

        ItchioLink itchioLink = new GameObject("ItchioLink").AddComponent<ItchioLink>();
        itchioLink.ItchioButton = SceneBuilder.AddButton("ItchioButton", canvas, 270, 300, 300, 80, "itch.io");

        SceneBuilder.AddSettingsMenu(canvas);
        SceneBuilder.AddFadeScreen(canvas);
    }
}
