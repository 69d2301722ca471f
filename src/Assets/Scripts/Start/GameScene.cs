/*
 * Builds the game scene in code; SceneBuilder's table runs it under the name GameScene. One canvas
 * gets a 3x3 grid of empty slots, the discard pile, drag targets, pointer and selector, score and
 * affinity displays, tutorial overlay and arrow, highscore window, text box, settings menu and
 * fade screen. Nearly every piece is handed to a single GridManager, which is created first so the
 * others can be given a reference to it. Drop targets and the highscore window start at the
 * off-screen pile spot, and the card, score-text and heart templates sit under an inactive holder.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class GameScene
{
    /// <summary>
    /// Centres of the three columns and rows in screen pixels, 150 and 200 apart. With 120x160
    /// slots that leaves 30-pixel gaps across and 40 up, and slot (2, 0) sits at (420, 250).
    /// </summary>
    static readonly float[] ColumnX = { 120, 270, 420 };
    static readonly float[] RowY = { 250, 450, 650 };

    // Below the screen, as the highscore window: the scripts park the drop targets and the tutorial's arrow on the pile
    static readonly Vector2 DiscardPilePosition = new Vector2(270, -400);

    // The slots' names, by column left to right, then row bottom to top
    static readonly string[,] SlotNames =
    {
        { "DownLeftEmpty", "LeftEmpty", "TopLeftEmpty" },
        { "DownEmpty", "MiddleEmpty", "TopEmpty" },
        { "DownRightEmpty", "RightEmpty", "TopRightEmpty" },
    };

    public static void Build()
    {
        Transform canvas = SceneBuilder.MakeCanvas();
        GameObject gridObject = new GameObject("GridManager") { tag = "GridManager" };
        GridManager grid = gridObject.AddComponent<GridManager>();
        grid.Canvas = canvas.GetComponent<Canvas>();
        grid.Deck = Resources.Load<DeckDefinition>("Deck");

        grid.DiscardPile = SceneBuilder.Make("DiscardPile", canvas, DiscardPilePosition.x, DiscardPilePosition.y, 120, 160);
        SceneBuilder.AddImage(grid.DiscardPile, Resources.Load<Sprite>("Sprites/CardBack"));
        grid.DiscardPile.AddComponent<DiscardPile>().GridManager = grid;

        // Slots are indexed [column, row] so that the row arrays and named fields below can be
        // read out of it after the loop.
        var slots = new Transform[3, 3];
        var emptySpaces = new List<EmptySpaceComponent>();
        // x walks the columns and y the rows, matching SlotNames. For x = 0, y = 2 this makes
        // TopLeftEmpty at (120, 650), the top left, since y grows upward.
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                GameObject slot = SceneBuilder.Make(SlotNames[x, y], canvas, ColumnX[x], RowY[y], 120, 160);
                EmptySpaceComponent emptySpace = slot.AddComponent<EmptySpaceComponent>();
                emptySpace.xGrid = x;
                emptySpace.yGrid = y;
                emptySpace.GridManag = grid;
                emptySpaces.Add(emptySpace);
                slots[x, y] = slot.transform;
            }
        }
        // Filled column by column, so the index is x * 3 + y: EmptySpaces[5] is column 1, row 2,
        // the TopEmpty slot.
        grid.EmptySpaces = emptySpaces.ToArray();
        // Each row array runs left to right. Bot is the bottom row at y 250, and Top is the top
        // row at 650.
        grid.GridPositionsBot = new[] { slots[0, 0], slots[1, 0], slots[2, 0] };
        grid.GridPositionsMid = new[] { slots[0, 1], slots[1, 1], slots[2, 1] };
        grid.GridPositionsTop = new[] { slots[0, 2], slots[1, 2], slots[2, 2] };
        (grid.DownLeftEmpty, grid.DownEmpty, grid.DownRightEmpty) = (slots[0, 0].gameObject, slots[1, 0].gameObject, slots[2, 0].gameObject);
        (grid.LeftEmpty, grid.MiddleEmpty, grid.RightEmpty) = (slots[0, 1].gameObject, slots[1, 1].gameObject, slots[2, 1].gameObject);
        (grid.TopLeftEmpty, grid.TopEmpty, grid.TopRightEmpty) = (slots[0, 2].gameObject, slots[1, 2].gameObject, slots[2, 2].gameObject);

        grid.CardContainer = SceneBuilder.Make("CardContainer", canvas, 270, 480, Screen.width, Screen.height);
        Transform container = grid.CardContainer.transform;
        // There are two targets of each kind, all starting on the pile. A 440x170 row target just
        // exceeds a row of slots, which spans 60 to 480 across (420 by 160). A 130x570 column
        // target just exceeds a column, which spans 170 to 730 up (560 by 120).
        grid.ScrollActionFirst = ActionTarget<RowComponent>("ScrollActionFirst", container, 440, 170);
        grid.ScrollActionSecond = ActionTarget<RowComponent>("ScrollActionSecond", container, 440, 170);
        grid.ColumnActionFirst = ActionTarget<ColumnComponent>("ColumnActionFirst", container, 130, 570);
        grid.ColumnActionSecond = ActionTarget<ColumnComponent>("ColumnActionSecond", container, 130, 570);
        foreach (GameObject target in new[] { grid.ScrollActionFirst, grid.ScrollActionSecond, grid.ColumnActionFirst, grid.ColumnActionSecond })
        {
            target.AddComponent<DropTargetComponent>();
        }

        GameObject actionPointer = SceneBuilder.Make("ActionPointer", container, -100, -100, 10, 10);
        actionPointer.tag = "ActionPointer";
        actionPointer.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
        actionPointer.AddComponent<ActionPointer>();
        // This particle system is not kept in any field, unlike the selector's four.
        Particles("ActionPointerParticles", actionPointer.transform);

        GameObject selectorObject = SceneBuilder.Make("CardSelector", container, -100, -100, 120, 160);
        selectorObject.tag = "CardSelector";
        CardSelector selector = selectorObject.AddComponent<CardSelector>();
        selector.TopParticles = Particles("TopParticles", selectorObject.transform);
        selector.LeftParticles = Particles("LeftParticles", selectorObject.transform);
        selector.RightParticles = Particles("RightParticles", selectorObject.transform);
        selector.BotParticles = Particles("BotParticles", selectorObject.transform);

        // A full-screen layer; TotalScore.Update waits until no HeartParticle is left under it
        // before saving the highscore.
        grid.ScoreTextContainer = SceneBuilder.Make("ScoreTextContainer", canvas, 270, 480, Screen.width, Screen.height);

        // Score box near the top right. Its 140x36 collider matches the box, so a heart's collider
        // entering it reaches TotalScore.OnTriggerEnter2D, which adds one point per heart.
        GameObject totalScoreObject = SceneBuilder.Make("TotalScore", canvas, 380, 890, 140, 36);
        SceneBuilder.AddImage(totalScoreObject);
        totalScoreObject.AddComponent<BoxCollider2D>().size = new Vector2(140, 36);
        grid.TotalScore = totalScoreObject.AddComponent<TotalScore>();
        grid.TotalScore.ScoreText = SceneBuilder.AddText("TotalScoreText", totalScoreObject.transform, 380, 890, 140, 36, "0");
        grid.TotalScore.GridManager = grid;

        // The tutorial's arrows stand below the heart and below the next turn's banner, which peeks out at its left
        grid.AffinityHeart = SceneBuilder.Make("AffinityHeart", canvas, 90, 890, 46, 46);
        SceneBuilder.AddImage(grid.AffinityHeart);
        grid.AffinityHeart.AddComponent<AffinityHeart>();

        // The three banners lie right to left: current at x 98, second at 63, third at 30. Banner
        // tags each one with its own name.
        GameObject affinityObject = SceneBuilder.Make("AffinityManager", canvas, 70, 890, 110, 46);
        grid.AffinityManager = affinityObject.AddComponent<AffinityManager>();
        grid.AffinityManager.AffinityDef = Resources.Load<AffinityDefinition>("AffinityDefinition");
        grid.AffinityManager.GridManager = grid;
        grid.AffinityManager.CurrentAffinityObj = Banner("CurrentAffinity", affinityObject.transform, 98, 894, 26, 22);
        grid.AffinityManager.SecondAffinityObj = Banner("SecondAffinity", affinityObject.transform, 63, 896, 30, 24);
        grid.AffinityManager.ThirdAffinityObj = Banner("ThirdAffinity", affinityObject.transform, 30, 896, 24, 20);

        GameObject overlay = SceneBuilder.Make("OverlayTutorial", canvas, 270, 480, Screen.width, Screen.height);
        SceneBuilder.AddImage(overlay, raycastTarget: false).color = new Color(0, 0, 0);
        overlay.AddComponent<SoftMaskScript>();
        overlay.AddComponent<OverlayTutorial>();

        // Sits at (270, 160), just under the bottom row, whose slots end at y 170, and starts
        // aimed at the discard pile.
        GameObject arrow = SceneBuilder.Make("IndicationArrow", canvas, 270, 160, 40, 40);
        SceneBuilder.AddImage(arrow, raycastTarget: false);
        grid.IndicationArrow = arrow.AddComponent<IndicationArrow>();
        grid.IndicationArrow.Target = grid.DiscardPile;
        grid.IndicationArrow.GridManager = grid;
        grid.IndicationArrow.DiscardPile = grid.DiscardPile;

        // Parked below the screen like the pile. Make sets world positions, so the children repeat
        // the window's offset: the score 80 above its centre, the best score at the centre, and
        // the buttons 120 below and 100 to either side of x 270.
        GameObject window = SceneBuilder.Make("HighscoreWindow", canvas, 270, -400, 440, 400);
        SceneBuilder.AddImage(window);
        grid.HighscoreWindow = window.AddComponent<HighscoreWindow>();
        grid.HighscoreWindow.Score = SceneBuilder.AddText("HighscoreWindowScore", window.transform, 270, -320, 400, 60, "0");
        grid.HighscoreWindow.HighestScore = SceneBuilder.AddText("HighscoreWindowBest", window.transform, 270, -400, 400, 60, "0");
        grid.HighscoreWindow.ReplayButton = SceneBuilder.AddButton("ReplayButton", window.transform, 170, -520, 160, 60, "Replay");
        grid.HighscoreWindow.QuitButton = SceneBuilder.AddButton("HighscoreQuitButton", window.transform, 370, -520, 160, 60, "Quit");

        // Centred on the middle slot at (270, 450). The Button sits on the box itself, and
        // TextBox.Awake hooks its click to HideTextBox.
        GameObject textBoxObject = SceneBuilder.Make("TextBox", canvas, 270, 450, 480, 220);
        SceneBuilder.AddImage(textBoxObject);
        grid.TextBox = textBoxObject.AddComponent<TextBox>();
        grid.TextBox.Button = textBoxObject.AddComponent<Button>();
        grid.TextBox.Text = SceneBuilder.AddText("TextBoxText", textBoxObject.transform, 270, 450, 460, 200, "");
        grid.TextBox.GridManager = grid;
        // Starts hidden; ShowTextBox activates it and sets Visible.
        textBoxObject.SetActive(false);

        MainPauseMenu pauseMenu = SceneBuilder.AddSettingsMenu(canvas);
        grid.PauseMenu = pauseMenu.gameObject;
        grid.PauseButton = pauseMenu.PauseButton.gameObject;
        SceneBuilder.AddFadeScreen(canvas);

        new GameObject("AudioManager") { tag = "AudioManager" }.AddComponent<AudioManager>();

        // Prefabs: under an inactive holder, so that only their clones awake
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // Only the holder is inactive; the templates themselves stay active, so copies placed
        // under an active parent come out active.
        grid.CardPrefab = CardPrefab(prefabs);
        // Built like the four targets but 10 pixels larger each way than a card (130x170), and
        // without a DropTargetComponent. It starts at the off-screen pile position even though its
        // parent is the holder.
        grid.CardAction = ActionTarget<CardActionComponent>("CardAction", prefabs, 130, 170);
        // What flies over the grid does not catch the pointer
        TextMeshProUGUI scoreText = SceneBuilder.AddText("ScoreText", prefabs, 0, 0, 80, 40, "");
        scoreText.raycastTarget = false;
        grid.ScoreTextPrefab = scoreText.gameObject.AddComponent<ScoreText>();
        // A 24x24 heart with a collider of the same size, so it can set off TotalScore's trigger.
        grid.HeartParticle = SceneBuilder.Make("HeartParticle", prefabs, 0, 0, 24, 24);
        SceneBuilder.AddImage(grid.HeartParticle, raycastTarget: false);
        grid.HeartParticle.AddComponent<BoxCollider2D>().size = new Vector2(24, 24);
        grid.HeartParticle.AddComponent<AudioSource>();
        grid.HeartParticle.AddComponent<HeartParticle>();
    }

    // A drop target, resting on the discard pile until a drag places it; found by its collider, not by the pointer
    static GameObject ActionTarget<T>(string name, Transform parent, float width, float height) where T : Component, new()
    {
        GameObject target = SceneBuilder.Make(name, parent, DiscardPilePosition.x, DiscardPilePosition.y, width, height);
        SceneBuilder.AddImage(target, Resources.Load<Sprite>("Sprites/ActionBorder"), raycastTarget: false);
        target.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        target.AddComponent<T>();
        return target;
    }

    /// <summary>
    /// Centred on the parent by reading parent.position, so the parent must be placed before this
    /// runs; the caller keeps the returned system if it needs it.
    /// </summary>
    static ParticleSystem Particles(string name, Transform parent)
    {
        return SceneBuilder.Make(name, parent, parent.position.x, parent.position.y, 10, 10).AddComponent<ParticleSystem>();
    }

    static GameObject Banner(string tag, Transform parent, float x, float y, float width, float height)
    {
        GameObject banner = SceneBuilder.Make(tag, parent, x, y, width, height);
        banner.tag = tag;
        SceneBuilder.AddImage(banner);
        return banner;
    }

    /// <summary>
    /// Template card: a 120x160 image with collider, drag, drop and audio components, plus a heart
    /// image and a score text together at its upper right, all gathered on a CardReferences.
    /// </summary>
    static CardReferences CardPrefab(Transform prefabs)
    {
        GameObject card = SceneBuilder.Make("CardImage", prefabs, 0, 0, 120, 160);
        CardReferences references = card.AddComponent<CardReferences>();
        references.rectTransform = (RectTransform)card.transform;
        references.CardFrontImage = SceneBuilder.AddImage(card);
        references.cardBoxCollider = card.AddComponent<BoxCollider2D>();
        references.cardBoxCollider.size = new Vector2(120, 160);
        references.draggableComp = card.AddComponent<Draggable>();
        references.cardDropTarget = card.AddComponent<DropTargetComponent>();
        references.AudioSource = card.AddComponent<AudioSource>();
        references.canvasRenderer = card.AddComponent<CanvasRenderer>();
        // At the card's upper right, where the tutorial's arrow points at it from the right
        references.HeartImage = SceneBuilder.Make("CardHeart", card.transform, 28, 42, 36, 36);
        SceneBuilder.AddImage(references.HeartImage);
        references.HeartImage.SetActive(false);
        references.CardScoreText = SceneBuilder.AddText("CardScore", card.transform, 28, 42, 36, 36, "1");
        return references;
    }
}
