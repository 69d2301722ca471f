/*
 * Each test starts a game through the shared StartGame helper and checks one card rule, either by
 * dragging between slots and ending the turn or by calling GridManager methods on a hand-built
 * board. The board is a 3×3 array of card stacks read through their top cards. The last test calls
 * AudioManager.PlayRandomSFX directly, with no game running.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void LoveIsOnePlusTheSameFamilyNeighboursAtCornersEdgesAndCentre()
    {
        GridManager grid = StartGame();
        // Off-board coordinates and empty stacks read as CardType.None, so they never match a real
        // card's type.
        CardType TopType(int x, int y) =>
            x < 0 || x > 2 || y < 0 || y > 2 || !grid.CardInstances[x, y].Any() ? CardType.None : grid.CardInstances[x, y].Peek().CardDefinition.Type;
        void AssertLove()
        {
            foreach (CardComponent card in TopCards())
            {
                int x = card.xGrid, y = card.yGrid;
                var neighbours = new[] { TopType(x, y + 1), TopType(x, y - 1), TopType(x - 1, y), TopType(x + 1, y) };
                // Only the four orthogonal neighbours count, so a card with two matching
                // neighbours scores 3.
                Assert.Equal(1 + neighbours.Count(t => t == card.CardDefinition.Type), card.Score);
            }
        }
        AssertLove();
        Assert.Equal(3, grid.CardInstances[1, 1].Peek().Score);

        // A neighbour whose stack is empty counts for nothing
        grid.CardInstances[1, 1].Clear();
        // Clearing a stack directly does not rescore the board, so UpdateAllCards must run before
        // the scores are checked again.
        grid.UpdateAllCards();
        AssertLove();
        Assert.Equal(2, grid.CardInstances[0, 1].Peek().Score);
    }

    [Fact]
    public void YellowBlueAndRedCardsPlayOntoEachRowOrColumnThroughItsTarget()
    {
        GridManager grid = StartGame();
        foreach (CardType type in new[] { CardType.Scroll, CardType.Row, CardType.Column })
        {
            bool column = type == CardType.Column;
            Stack<CardComponent>[] Line(int i) => column ? Column(grid, i) : Row(grid, i);
            for (int target = 0; target < 3; target++)
            {
                // A card already in the target line is skipped, so every play moves a line
                // somewhere else.
                CardComponent Playable() => TopCards().FirstOrDefault(c => c.CardDefinition.Type == type && (column ? c.xGrid : c.yGrid) != target);
                // When no such card is on top, other cards are played turn by turn until one
                // surfaces.
                while (Playable() == null)
                {
                    PlayCard(TopCards().First(c => c.CardDefinition.Type != type));
                    EndOfTurn();
                }
                CardComponent card = Playable();
                Stack<CardComponent>[] before = Line(target), own = Line(column ? card.xGrid : card.yGrid);

                // A row target is dropped on the middle column of that row, and a column target on
                // the middle row of that column.
                Host.Drag(Slot(card.xGrid, card.yGrid), column ? Slot(target, 1) : Slot(1, target));
                EndOfTurn();

                // Unity's overloaded == reports a destroyed component as null, so this checks that
                // the played card was removed.
                Assert.True(card == null);
                // Scroll shifts the target line by one: the stack that was third comes first. Row
                // and Column cards instead move the card's own line into the target.
                Assert.Equal(type == CardType.Scroll ? new[] { before[2], before[0], before[1] } : own, Line(target));
            }
        }
    }

    [Fact]
    public void RowAndColumnCardsExchangeFromEverySlot()
    {
        GridManager grid = StartGame();
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                // Row offsets of one and column offsets of two always pick a different line; for
                // example y = 2 gives row 0, passed as RowID 1 because the IDs are one-based.
                int otherRow = (y + 1) % 3, otherColumn = (x + 2) % 3;
                Stack<CardComponent>[] own = Row(grid, y), other = Row(grid, otherRow);
                // The grid is not reset between slots, so each exchange starts from the layout the
                // previous one left.
                grid.Row(grid.CardInstances[x, y].Peek(), (RowID)(otherRow + 1));
                Assert.Equal(own, Row(grid, otherRow));
                Assert.Equal(other, Row(grid, y));
                Assert.All(Row(grid, otherRow), s => Assert.All(s, c => Assert.Equal(otherRow, c.yGrid)));

                own = Column(grid, x);
                other = Column(grid, otherColumn);
                grid.Column(grid.CardInstances[x, y].Peek(), (ColumnID)(otherColumn + 1));
                Assert.Equal(own, Column(grid, otherColumn));
                Assert.Equal(other, Column(grid, x));
                Assert.All(Column(grid, otherColumn), s => Assert.All(s, c => Assert.Equal(otherColumn, c.xGrid)));
            }
        }
    }

    [Fact]
    public void AGreenCardMovesIntoAnEmptySlot()
    {
        GridManager grid = StartGame();
        CardComponent card = Top(CardType.Swap);
        int x = card.xGrid, y = card.yGrid;
        Stack<CardComponent> own = grid.CardInstances[x, y], empty = grid.CardInstances[2, 2];
        empty.Clear();

        Host.Drag(Slot(x, y), Slot(2, 2));
        EndOfTurn();

        // The stack objects themselves trade places, and the moved stack keeps all three cards.
        Assert.Same(own, grid.CardInstances[2, 2]);
        Assert.Same(empty, grid.CardInstances[x, y]);
        Assert.Equal(3, own.Count);
    }

    [Fact]
    public void CheckEndGamePlaysALastCardButNotALastStackOfTwo()
    {
        GridManager grid = StartGame();
        Stack<CardComponent> last = grid.CardInstances[1, 1];
        foreach (Stack<CardComponent> stack in grid.CardInstances.Cast<Stack<CardComponent>>().Where(s => s != last))
        {
            stack.Clear();
        }
        last.Pop();
        last.Pop();
        // CanPlayCard is cleared first, so the next assert shows that CheckEndGame set it again.
        grid.CanPlayCard = false;
        grid.CheckEndGame();
        Assert.True(grid.CanPlayCard);
        Assert.False(grid.LastCardPlayed);

        // With a single card left in the only stack, that card becomes LastCard and the game moves
        // into its end.
        last.Pop();
        CardComponent lastCard = last.Peek();
        grid.CheckEndGame();
        Assert.True(grid.LastCardPlayed);
        Assert.Same(lastCard, grid.LastCard);

        // The wait gives the end sequence time to show the high-score screen before quitting back
        // to the start menu.
        Host.Wait(8);
        Tap("HighscoreQuitButton");
        Host.Wait(0.1f);
        Assert.Null(Grid);
        Assert.NotNull(GameObject.Find("StartGameButton"));
    }

    [Fact]
    public void PlayRandomSFXRefillsItsListFromThePlayedClipsWhenEmpty()
    {
        AudioClip first = new AudioClip(), second = new AudioClip();
        var available = new List<AudioClip>();
        var played = new List<AudioClip> { first, second };
        AudioSource source = new GameObject().AddComponent<AudioSource>();

        // With no clips available, both played clips return to the available list, one is played
        // and moved back to played.
        AudioManager.PlayRandomSFX(available, played, source);
        Assert.Equal(new[] { source.clip }, played);
        Assert.Single(available);

        AudioManager.PlayRandomSFX(available, played, source);
        Assert.Empty(available);
        // Ordering by c == second puts first ahead of second, so this holds whichever clip was
        // picked first.
        Assert.Equal(new[] { first, second }, played.OrderBy(c => c == second));
        Assert.Same(source.clip, played[1]);
    }
}
