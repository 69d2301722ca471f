using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the program's own scenes in the host, with PlayerPrefs of its own and its output captured.
public abstract class GameTest : IDisposable
{
    protected readonly Host Host = new Host(SceneBuilder.Scenes);
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter _console = Console.Out;
    readonly string _prefs = Path.GetTempFileName();

    protected GameTest()
    {
        PlayerPrefs.FilePath = _prefs;
        GameContext.SoundEnabled = GameContext.MusicEnabled = true;
        UnityEngine.Random.InitState(2);
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        File.Delete(_prefs);
    }

    protected GridManager Grid => GameObject.FindGameObjectWithTag("GridManager")?.GetComponent<GridManager>();

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    protected static Stack<CardComponent>[] Row(GridManager grid, int y) => Enumerable.Range(0, 3).Select(x => grid.CardInstances[x, y]).ToArray();

    protected static Stack<CardComponent>[] Column(GridManager grid, int x) => Enumerable.Range(0, 3).Select(y => grid.CardInstances[x, y]).ToArray();

    protected void Tap(string name) => Host.Tap(Host.Point(name).Value);

    // A game without the tutorial, its cards dealt and the top ones face up
    protected GridManager StartGame()
    {
        PlayerPrefs.SetInt("FirstPlay", 0);
        Host.Start("GameScene");
        Host.Wait(4);
        return Grid;
    }

    protected Vector2 Slot(int x, int y) => new[] { Grid.GridPositionsBot, Grid.GridPositionsMid, Grid.GridPositionsTop }[y][x].position;

    protected IEnumerable<CardComponent> TopCards() =>
        from x in Enumerable.Range(0, 3) from y in Enumerable.Range(0, 3)
        where Grid.CardInstances[x, y].Any() select Grid.CardInstances[x, y].Peek();

    protected CardComponent Top(CardType type) => TopCards().First(c => c.CardDefinition.Type == type);

    // Drops a top card where its family plays: rows and slots on the middle column, columns on the middle row
    protected void PlayCard(CardComponent card)
    {
        int x = card.xGrid, y = card.yGrid;
        Host.Drag(Slot(x, y), card.CardDefinition.Type == CardType.Column ? Slot(x == 1 ? 0 : 1, 1) : Slot(1, y == 1 ? 0 : 1));
    }

    // Waits until the turn has ended and the next top card has flipped
    protected void EndOfTurn()
    {
        for (int i = 0; i < 200 && !(Grid.CanPlayCard && TopCards().All(c => c.Visible && !c.IsFlipping)) && !Grid.IsGameFinished; i++)
        {
            Host.Wait(0.1f);
        }
    }
}
