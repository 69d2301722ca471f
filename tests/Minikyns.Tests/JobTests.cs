using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the design, each through the scenes and the pointer as a player meets them.
public class JobTests : GameTest
{
    [Fact]
    public void TheMenusHighscoresPageShowsTheThreeBestScores()
    {
        PlayerPrefs.SetInt("Highscore1", 42);
        PlayerPrefs.SetInt("Highscore2", 30);
        PlayerPrefs.SetInt("Highscore3", 7);
        Host.Start("MainMenuScene");
        Tap("PauseButton");
        Host.Wait(1);
        Tap("HighscoresButton");

        Assert.Equal("<b><size=42>1st</size></b>\n\n42", Text("Highscore1"));
        Assert.EndsWith("2nd</size></b>\n\n30", Text("Highscore2"));
        Assert.EndsWith("3rd</size></b>\n\n7", Text("Highscore3"));
    }

    [Fact]
    public void StartFadesTheMenuOutThenLoadsTheGame()
    {
        Host.Start("MainMenuScene");
        Host.Wait(0.5f);
        Tap("StartGameButton");
        Host.Wait(0.2f);
        Assert.Null(Grid);
        Assert.True(FadeScreen.FadeImage.color.a > 0.5f);

        Host.Wait(0.2f);
        Assert.NotNull(Grid);
        Assert.Null(GameObject.Find("StartGameButton"));
    }

    [Fact]
    public void TheItchioButtonOpensTheGamesPage()
    {
        Host.Start("MainMenuScene");
        Tap("ItchioButton");

        Assert.Contains("Application.OpenURL https://galretia.itch.io/minikyns\n", Output.ToString());
    }

    [Fact]
    public void TheDealPlacesTheShuffledDeckLayerByLayerAndFlipsTheTopCards()
    {
        PlayerPrefs.SetInt("FirstPlay", 0);
        Host.Start("GameScene");
        Host.Wait(0.15f);
        GridManager grid = Grid;
        var stacks = grid.CardInstances.Cast<Stack<CardComponent>>().ToList();
        Assert.All(stacks, s => Assert.Equal(4, s.Count));
        Assert.All(stacks, s => Assert.Equal(new[] { false, false, false, true }, s.Select(c => c.gameObject.activeSelf)));

        Host.Wait(4);
        Assert.All(stacks, s => Assert.Equal(new[] { true, false, false, false }, s.Select(c => c.Visible)));
        Assert.All(stacks, s => Assert.Equal(s.Peek().Score.ToString(), s.Peek().CardReferences.CardScoreText.text));
        Assert.All(stacks, s => Assert.True(s.Peek().CardReferences.CardScoreText.enabled && s.Peek().CardReferences.HeartImage.activeSelf));
        var dealt = new CardDefinition[36];
        foreach (CardComponent card in stacks.SelectMany(s => s))
        {
            dealt[card.PositionInStack * 9 + card.xGrid * 3 + card.yGrid] = card.CardDefinition;
        }
        Assert.Equal(grid.Deck.Cards.OrderBy(d => d.Name), dealt.OrderBy(d => d.Name));
        Assert.NotEqual(grid.Deck.Cards, dealt);
    }

    [Fact]
    public void AGreenCardSwapsStacksWithAnotherSlotThenIsDiscarded()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Swap);
        int x = card.xGrid, y = card.yGrid, otherX = x == 2 ? 0 : 2, otherY = y == 2 ? 0 : 2;
        Stack<CardComponent> own = grid.CardInstances[x, y], other = grid.CardInstances[otherX, otherY];

        Host.Drag(Slot(x, y), Slot(otherX, otherY));
        EndOfTurn();

        Assert.Same(own, grid.CardInstances[otherX, otherY]);
        Assert.Same(other, grid.CardInstances[x, y]);
        Assert.True(card == null);
        Assert.Equal(3, own.Count);
        Assert.True(own.Peek().Visible);
        Assert.Equal(Slot(otherX, otherY).x, own.Peek().transform.position.x, 2);
        Assert.Equal(Slot(otherX, otherY).y + 6, own.Peek().transform.position.y, 2);
    }

    [Fact]
    public void AYellowCardShiftsAnotherRowOnePlaceRightWrapping()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Scroll);
        int row = card.yGrid == 1 ? 0 : 1;
        Stack<CardComponent>[] before = Row(grid, row);

        PlayCard(card);
        EndOfTurn();

        Assert.Equal(new[] { before[2], before[0], before[1] }, Row(grid, row));
        Assert.True(card == null);
    }

    [Fact]
    public void ARedCardExchangesItsColumnWithAnother()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Column);
        int column = card.xGrid, other = column == 1 ? 0 : 1;
        Stack<CardComponent>[] own = Column(grid, column), others = Column(grid, other);

        PlayCard(card);
        EndOfTurn();

        Assert.Equal(own, Column(grid, other));
        Assert.Equal(others, Column(grid, column));
        Assert.True(card == null);
    }

    [Fact]
    public void ABlueCardExchangesItsRowWithAnother()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Row);
        int row = card.yGrid, other = row == 1 ? 0 : 1;
        Stack<CardComponent>[] own = Row(grid, row), others = Row(grid, other);

        PlayCard(card);
        EndOfTurn();

        Assert.Equal(own, Row(grid, other));
        Assert.Equal(others, Row(grid, row));
        Assert.True(card == null);
    }

    [Fact]
    public void ACardOfEachFamilyDroppedOnNoTargetStaysAndCanBePlayedAgain()
    {
        GridManager grid = StartGame();
        var before = grid.CardInstances.Cast<Stack<CardComponent>>().ToList();
        foreach (CardType type in new[] { CardType.Swap, CardType.Scroll, CardType.Column, CardType.Row })
        {
            CardComponent card = Top(type);
            // Below the grid, where nothing waits: the targets rest on the discard pile, off screen
            Host.Drag(Slot(card.xGrid, card.yGrid), new Vector2(270, 60));
            Host.Wait(2);
            Assert.True(grid.CanPlayCard);
            Assert.Equal(before, grid.CardInstances.Cast<Stack<CardComponent>>());
            Assert.All(before, s => Assert.Equal(4, s.Count));
        }
        Assert.Null(Host.Point("DiscardPile"));
        int printed = Output.ToString().Length;
        Host.PrintScreen();
        Assert.DoesNotMatch("ActionBorder|IndicationArrow", Output.ToString().Substring(printed));

        CardComponent again = Top(CardType.Row);
        PlayCard(again);
        EndOfTurn();
        Assert.True(again == null);
    }

    [Fact]
    public void ADiscardSendsItsLoveAsHeartsToTheTotalTwiceOnTheCurrentAffinity()
    {
        GridManager grid = StartGame();
        CardComponent card = TopCards().First();
        grid.AffinityManager.CurrentAffinity = card.CardDefinition.Type == CardType.Row ? CardType.Swap : CardType.Row;
        PlayCard(card);
        EndOfTurn();
        Host.Wait(3);
        Assert.Equal(card.Score, grid.TotalScore.Score);
        Assert.Equal(card.Score.ToString(), Text("TotalScoreText"));

        CardComponent doubled = TopCards().First();
        grid.AffinityManager.CurrentAffinity = doubled.CardDefinition.Type;
        PlayCard(doubled);
        EndOfTurn();
        Host.Wait(3);
        Assert.Equal(card.Score + 2 * doubled.Score, grid.TotalScore.Score);
        Assert.Empty(grid.ScoreTextContainer.GetComponentsInChildren<HeartParticle>());
    }

    [Fact]
    public void TheAffinityBannersShowTheCurrentNextAndThirdAndMoveOnEachTurn()
    {
        GridManager grid = StartGame();
        AffinityManager affinity = grid.AffinityManager;
        List<CardType> list = affinity.AffinityList;
        string[] Banners() => new[] { affinity.CurrentAffinityImage, affinity.SecondAffinityImage, affinity.ThirdAffinityImage }.Select(i => i.sprite.name).ToArray();
        string[] Expected(int turn) => list.Skip(turn).Take(3).Select(t => t == CardType.None ? "AffinityNone" : "AffinityBanner" + t).ToArray();
        Assert.Equal(Expected(0), Banners());

        PlayCard(TopCards().First());
        EndOfTurn();

        Assert.Equal(1, affinity.CurrentTurn);
        Assert.Equal(list[1], affinity.CurrentAffinity);
        Assert.Equal(Expected(1), Banners());
    }

    [Fact]
    public void WhileDraggingTheTargetUnderThePointerShowsTheActiveBorder()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Swap);
        Vector2 target = Slot(card.xGrid == 2 ? 0 : 2, card.yGrid);
        Host.Press(Slot(card.xGrid, card.yGrid));
        Host.Move(target);

        CardActionComponent[] actions = grid.CardActions.Select(a => a.GetComponent<CardActionComponent>()).ToArray();
        CardActionComponent hovered = Assert.Single(actions, a => a.GetComponent<Image>().sprite.name == "ActionBorderActive");
        Assert.Equal((Vector2)(target + new Vector3(0, 4, 0)), (Vector2)hovered.transform.position);

        CardSelector selector = GameObject.FindGameObjectWithTag("CardSelector").GetComponent<CardSelector>();
        Assert.True(selector.TopParticles.isPlaying);

        Host.Move(new Vector2(30, 30));
        Assert.All(actions, a => Assert.Equal("ActionBorder", a.GetComponent<Image>().sprite.name));
        Host.Release(new Vector2(30, 30));
        Assert.False(selector.TopParticles.isPlaying);

        // A red card over another column, then a yellow or blue one over another row
        foreach (CardComponent held in new[] { Top(CardType.Column), TopCards().First(c => c.CardDefinition.Type is CardType.Scroll or CardType.Row) })
        {
            Host.Wait(2);
            bool column = held.CardDefinition.Type == CardType.Column;
            Vector2 over = column ? Slot(held.xGrid == 2 ? 0 : 2, 1) : Slot(1, held.yGrid == 2 ? 0 : 2);
            Host.Press(Slot(held.xGrid, held.yGrid));
            Host.Move(over);
            GameObject[] targets = column ? new[] { grid.ColumnActionFirst, grid.ColumnActionSecond } : new[] { grid.ScrollActionFirst, grid.ScrollActionSecond };
            GameObject active = Assert.Single(targets, t => t.GetComponent<Image>().sprite.name == "ActionBorderActive");
            Assert.InRange(column ? active.transform.position.x - over.x : active.transform.position.y - over.y, -5, 5);
            Host.Move(new Vector2(30, 30));
            Host.Release(new Vector2(30, 30));
        }
    }

    [Fact]
    public void TheLastCardPlaysItselfThenTheBestThreeAreSavedAndTheWindowShowsScoreAndBest()
    {
        PlayerPrefs.SetInt("Highscore1", 1000);
        PlayerPrefs.SetInt("Highscore2", 3);
        PlayerPrefs.SetInt("Highscore3", 2);
        GridManager grid = StartGame();
        int plays = 0;
        for (; plays < 40 && grid.CardInstances.Cast<Stack<CardComponent>>().Sum(s => s.Count) > 1; plays++)
        {
            PlayCard(TopCards().First());
            EndOfTurn();
        }

        Host.Wait(8);
        int total = grid.TotalScore.Score;
        Assert.Equal(35, plays);
        Assert.True(grid.IsGameFinished && grid.LastCard == null);
        Assert.Empty(TopCards());
        Assert.Equal(new[] { 1000, total, 3 }, new[] { "Highscore1", "Highscore2", "Highscore3" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(total.ToString(), Text("HighscoreWindowScore"));
        Assert.Equal("1000", Text("HighscoreWindowBest"));
        Assert.Equal((Vector2)grid.GridCenterPos, (Vector2)grid.HighscoreWindow.transform.position);
        Assert.Contains("play event:/Victory", Output.ToString());

        Tap("ReplayButton");
        Host.Wait(0.1f);
        Assert.NotSame(grid, Grid);
        Assert.Equal(36, Grid.CardInstances.Cast<Stack<CardComponent>>().Sum(s => s.Count));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ThePauseMenuOpensAndClosesAndBlocksTheCardsWhileOpen()
    {
        GridManager grid = StartGame();
        MainPauseMenu menu = grid.PauseMenu.GetComponent<MainPauseMenu>();
        Tap("PauseButton");
        Host.Wait(1);
        Assert.True(menu.IsGamePaused);
        Assert.Equal(480, menu.transform.position.y);

        CardComponent card = TopCards().First();
        PlayCard(card);
        Host.Wait(2);
        Assert.Same(card, grid.CardInstances[card.xGrid, card.yGrid].Peek());
        Assert.True(menu.IsGamePaused);

        Host.Tap(new Vector2(20, 20));
        Host.Wait(1);
        Assert.False(menu.IsGamePaused);
        Assert.Equal(1440, menu.transform.position.y);

        Tap("PauseButton");
        Host.Wait(1);
        Tap("PauseButton");
        Host.Wait(1);
        Assert.False(menu.IsGamePaused);
        Tap("PauseButton");
        Host.Wait(1);
        Tap("ExitMenuButton");
        Host.Wait(1);
        Assert.False(menu.IsGamePaused);
        PlayCard(card);
        EndOfTurn();
        Assert.True(card == null);
    }

    [Fact]
    public void TheSettingsMenusButtonsEachDoTheirWork()
    {
        GridManager grid = StartGame();
        MainPauseMenu menu = grid.PauseMenu.GetComponent<MainPauseMenu>();
        Tap("PauseButton");
        Host.Wait(1);

        Tap("SoundButton");
        Tap("MusicButton");
        FmodMusicManager.SFXVCA.getVolume(out float sfx);
        FmodMusicManager.MusicVCA.getVolume(out float music);
        Assert.Equal((0f, 0f), (sfx, music));
        Assert.Equal(("Sound Off", "Music Off"), (Text("SoundButtonText"), Text("MusicButtonText")));
        Tap("SoundButton");
        FmodMusicManager.SFXVCA.getVolume(out sfx);
        Assert.Equal(1, sfx);

        Tap("PrivacyButton");
        Assert.Contains("Application.OpenURL http://www.galretia.com/privacy-policy/\n", Output.ToString());

        float nameBoxStart = menu.NameBox.transform.position.y;
        Tap("SpecialThanksButton");
        Host.Wait(2);
        Assert.True(menu.NameBox.transform.position.y > nameBoxStart + 30);
        Tap("ReturnSpecialThanksButton");
        Assert.False(menu.SpecialThanksPage.activeSelf);
        Assert.Equal(nameBoxStart, menu.NameBox.transform.position.y);

        Tap("HighscoresButton");
        Assert.True(menu.HighscoresPage.activeSelf);
        Tap("ReturnHighscoresButton");
        Assert.False(menu.HighscoresPage.activeSelf);

        Tap("RestartButton");
        Host.Wait(0.5f);
        Assert.NotSame(grid, Grid);
        Assert.False(GridManager.FirstPlay);

        Tap("PauseButton");
        Host.Wait(1);
        Tap("TutorialButton");
        Host.Wait(0.5f);
        Assert.True(GridManager.FirstPlay);
        Assert.True(Grid.TextBox.Visible);

        Tap("PauseButton");
        Host.Wait(1);
        Tap("QuitButton");
        Host.Wait(0.5f);
        Assert.Null(Grid);
        Assert.NotNull(GameObject.Find("StartGameButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstPlay"));
    }

    [Fact]
    public void TheFirstPlayTeachesEachFamilyThenSavesFirstPlayAsZero()
    {
        Host.Start("GameScene");
        GridManager grid = Grid;
        Assert.True(GridManager.FirstPlay);
        Assert.Equal(new[] { CardType.Swap, CardType.Scroll, CardType.Column, CardType.Row },
            new[] { grid.CardInstances[0, 2], grid.CardInstances[1, 2], grid.CardInstances[2, 2], grid.CardInstances[1, 1] }.Select(s => s.Peek().CardDefinition.Type));
        for (int i = 0; i < 40 && grid.TutorialStep < 7; i++)
        {
            if (grid.TextBox.Visible) Tap("TextBox");
            Host.Wait(0.5f);
        }

        Assert.Equal(new[] { grid.FirstPlayableSwap }, TopCards().Where(c => c.IsDraggable));
        Assert.Same(grid.FirstPlayableSwap.transform, OverlayTutorial.SoftMask.MaskArea);
        Assert.Same(grid.FirstPlayableSwap.gameObject, grid.IndicationArrow.Target);
        // Dropped on no target, the card is offered again by one bobbing arrow, which holds still while the card is held
        Host.Drag(Slot(0, 2), new Vector2(270, 60));
        Host.Press(Slot(0, 2));
        float heldAt = grid.IndicationArrow.transform.position.y;
        Host.Wait(1);
        Assert.Equal(heldAt, grid.IndicationArrow.transform.position.y);
        Host.Release(Slot(0, 2));
        PlayCard(grid.FirstPlayableScroll);
        Host.Wait(2);
        Assert.Same(grid.FirstPlayableScroll, grid.CardInstances[1, 2].Peek());

        // Where the arrow points sideways or up, it stands just off the focused object's edge, on the side it points from
        var pointedAt = new List<int>();
        for (int i = 0; i < 100 && PlayerPrefs.GetInt("FirstPlay", 1) == 1; i++)
        {
            CardComponent playable = TopCards().FirstOrDefault(c => c.IsDraggable);
            if (grid.TextBox.Visible && grid.IndicationArrow.CurrentRotation != ArrowRotation.None)
            {
                var focus = (RectTransform)OverlayTutorial.SoftMask.MaskArea;
                Vector2 at = grid.IndicationArrow.transform.position - focus.position, half = (Vector3)focus.sizeDelta * 0.5f;
                bool left = grid.IndicationArrow.CurrentRotation == ArrowRotation.Left;
                Assert.InRange(left ? at.y : at.x, -(left ? half.y : half.x), left ? half.y : half.x);
                Assert.InRange(left ? at.x - half.x : -at.y - half.y, -8, 8);
                pointedAt.Add(grid.TutorialStep - 1);
            }
            if (grid.TextBox.Visible) Tap("TextBox");
            else if (grid.CanPlayCard && playable != null) PlayCard(playable);
            Host.Wait(0.5f);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("FirstPlay", 1));
        Assert.Equal(new[] { 17, 18, 20, 21, 22 }, pointedAt);
        Assert.Equal(5, grid.AffinityManager.CurrentTurn);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void SoundsPlayThroughFmodAndDiscardsThroughTheAudioManager()
    {
        AudioManager.DiscardCardSndList.Clear();
        AudioManager.DiscardCardSndPlayedList.Clear();
        GridManager grid = StartGame();
        string output = Output.ToString();
        Assert.Equal(1, output.Split("start event:/BackgroundMusic").Length - 1);
        Assert.Equal(9, output.Split("play event:/FlipCard").Length - 1);

        CardComponent card = TopCards().First();
        grid.AffinityManager.CurrentAffinity = CardType.None;
        PlayCard(card);
        EndOfTurn();
        Assert.Equal(card.Score, Output.ToString().Split("play event:/Pop").Length - 1);
        Assert.Equal((2, 1), (AudioManager.DiscardCardSndList.Count, AudioManager.DiscardCardSndPlayedList.Count));
        Assert.Matches("\nplay DiscardCardSnd0[123]\n", Output.ToString());

        Tap("PauseButton");
        Assert.EndsWith("play event:/ButtonConfirm\n", Output.ToString());
    }

    [Fact]
    public void TheScreenIsSetToPortraitAtStart()
    {
        Host.Start("MainMenuScene");

        Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.False(Input.multiTouchEnabled);
    }
}
