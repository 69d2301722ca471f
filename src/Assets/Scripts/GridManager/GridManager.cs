/*
 * Runs a 3x3 board of card stacks. It deals a shuffled deck into four-card stacks, reveals them
 * one layer at a time, then flips the top layer. A played card moves whole stacks around: it swaps
 * two cells, rotates a row, or exchanges two rows or two columns. These moves only rewrite grid
 * coordinates and target positions; InitializeDiscard then starts the Update-driven lerp and a
 * chain of DOTween sequences that scores, discards and pops the card, then ends the turn. On first
 * play the deck is reshuffled until it has a fixed opening, and a counter-driven tutorial is
 * advanced from Start, the opening flip and each turn end.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    /// <summary>
    /// Runs once when the runtime loads, not once per instance. It allows only single touch and
    /// limits auto-rotation to the two portrait orientations.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void InitScreen()
    {
        Input.multiTouchEnabled = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;

        // With AutoRotation, the device turns only among the orientations whose autorotateTo flags
        // were enabled above.
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
    /// <summary>
    /// Runs before Start, so every stack exists by the time Start scores the board and tutorial
    /// step 0 reads the top cards.
    /// </summary>
    void Awake()
    {
        // A missing key reads as 1, so a fresh install counts as first play. Tutorial step 23
        // stores 0 for later launches.
        FirstPlay = PlayerPrefs.GetInt("FirstPlay", 1) == 1;
        // After these three reads, Highscores always holds at least three entries, and
        // SaveHighscore indexes the first three.
        Highscores.Add(PlayerPrefs.GetInt("Highscore1", 0));
        Highscores.Add(PlayerPrefs.GetInt("Highscore2", 0));
        Highscores.Add(PlayerPrefs.GetInt("Highscore3", 0));
        
        // Shuffling works on this copy, so Deck.Cards keeps its order. The dealing loop below
        // reads indices 0 to 35, so the deck needs at least 36 cards.
        List<CardDefinition> temp = new List<CardDefinition>(Deck.Cards);
        GridCenterPos = MiddleEmpty.transform.position;
        
        //Shuffle cards
        if (FirstPlay == false)
        {
            Shuffle(temp);
        }
        else // First we create a tutorial deck
        {
            // The dealing loop places card number layer*9 + x*3 + y, and layer 3 ends up on top.
            // So 29 = 27+0+2 is the top of cell (0,2), 32 is (1,2), 35 is (2,2) and 31 is (1,1).
            // Whole shuffles repeat until all four tops have the required types. These are the
            // cells tutorial step 0 captures.
            TutorialStep = 0;
            do
            {
                Shuffle(temp);
            } while (
                // The top row must start with a Swap and a Scroll card
                temp.ElementAt(29).Type != CardType.Swap || temp.ElementAt(32).Type != CardType.Scroll ||
                // followed by a Column card, and the center must hold a Row card
                temp.ElementAt(35).Type != CardType.Column || temp.ElementAt(31).Type != CardType.Row);
        }

        int index = 0;
        // Instantiate Cards
        Columns = 3;
        Rows = 3;
        // Indexed [x, y]. x picks the entry in a GridPositions array, and y picks the array: 0
        // bottom, 1 middle, 2 top.
        CardInstances = new Stack<CardComponent>[Columns, Rows];
        
        // The outer loop is the layer, so layer 0 is dealt into all nine cells before layer 1
        // starts. Pushing in this order leaves layer 3 as each stack's top, where Peek finds it.
        // Rows bounds x and Columns bounds y, which works because both are 3.
        for (int i = 0; i < 4; i++)
        {
            for (int x = 0; x < Rows; x++)
            {
                for (int y = 0; y < Columns; y++)
                {
                    if (CardInstances[x,y] == null)
                    {
                        CardInstances[x, y] = new Stack<CardComponent>();
                    }
                    CardInstances[x, y].Push(SpawnCard(temp[index], x, y, i));
                    index++;
                }
            }
        }
        // Every card's CardPosition equals its TargetPosition here, so this first pass of the move
        // loop leaves the cards where they are.
        IsMovingCards = true;

        // A normal game starts the layer-by-layer reveal at once. On first play the reveal waits
        // for tutorial step 2.
        if (FirstPlay == false)
        {
            IsDoingFirstPlacement = true;
            TimeSinceLastPlacement = 0;
        }
        
        CardActions = new List<GameObject>();
        // Instantiate Card Action
        for(int i = 0; i < 9; i++)
        {
            // Spawned at the discard pile as children of CardContainer, and kept in CardActions.
            GameObject cardAction = Instantiate(CardAction, DiscardPile.transform.position, Quaternion.identity, CardContainer.transform);
            CardActions.Add(cardAction);
        }
    }

    /// <summary>
    /// Runs after every Awake. It scores all cards, then opens tutorial step 0; outside first play
    /// TutorialNextStep does nothing.
    /// </summary>
    public void Start()
    {
        UpdateAllCards();
        TutorialNextStep();
    }

    public void Update()
    {
        // Lerp Cards to their new postion
        if (IsMovingCards)
        {
            // Runs every frame while a move is active. It stops itself once the lerp reaches its
            // end.
            MoveCardsToNewPosition();
        }

        // TimeSinceLastPlacement holds the Time.time of the last revealed layer. With the 0.1 s
        // default, one layer appears per interval; the zero set in Awake lets the first layer
        // appear as soon as 0.1 s of game time has passed.
        if (Time.time - TimeSinceLastPlacement > TimeBetweenPlacment && IsDoingFirstPlacement)
        {
            FirstCardPlacement(PlacementRank);
        }
    }

    /// <summary>
    /// Builds one sequence that flips the top-layer cards row by row, from the top row (y = 2)
    /// down, left to right within a row, 0.2 s apart. Nine cards take 1.8 s; with the 1 s pause,
    /// the tutorial advances about 2.8 s after the start.
    /// </summary>
    public void FlipInitialCards()
    {
        FlipSequence = DOTween.Sequence();
        for (int y = Rows - 1; y >= 0; y--)
        {
            for (int x = 0; x < Columns; x++)
            {
                // Peek needs every cell to be non-empty here. A cell is flipped only if its top
                // card is still the layer-3 card dealt in Awake.
                if (CardInstances[x,y].Peek().PositionInStack == 3)
                {
                    // Declared inside the loop, so each callback keeps its own card instead of the
                    // last one visited.
                    CardComponent tempCard = CardInstances[x, y].Peek();
                    FlipSequence.AppendCallback(() =>
                    {
                        tempCard.FlipCard();
                    });
                    FlipSequence.AppendInterval(0.2f);
                }
            }
        }
        FlipSequence.AppendInterval(1f);
        FlipSequence.AppendCallback(() =>
        {
            TutorialNextStep();
        });
        // Set when the sequence is built, not when the flips finish.
        _gameStarted = true;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. Random.Range with int arguments excludes its maximum, so k
    /// falls in 0..n and an element may stay put. For three items: n = 2 picks k in 0..2 and swaps
    /// it into slot 2; n = 1 picks k in 0..1; the loop stops when n reaches 1. An empty or one-item
    /// list is left unchanged.
    /// </summary>
    public static void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0,n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    
    /// <summary>
    /// Rescores every card in every layer, hidden ones included. Only visible cards whose score
    /// changed get the heart pulse: scaled to 1.7 and back over 0.4 s.
    /// </summary>
    public void UpdateAllCards()
    {
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                foreach (CardComponent card in CardInstances[x, y])
                {
                    card.UpdateScore();

                    if (card.Score != card.PreviousScore && card.Visible)
                    {
                        var heartAnim = DOTween.Sequence();
                        heartAnim.Append(card.CardReferences.HeartImage.transform.DOScale(1.7f, 0.2f));
                        heartAnim.Append(card.CardReferences.HeartImage.transform.DOScale(1f, 0.2f));
                        // PreviousScore advances only when a pulse plays. A hidden card whose
                        // score changed therefore pulses on the first update after it becomes
                        // visible, if its score still differs then.
                        card.PreviousScore = card.Score;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies to every layer of every stack, not only to the top cards.
    /// </summary>
    public void SetAllCardsDraggable(bool enabled)
    {
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                foreach (CardComponent card in CardInstances[x, y])
                {
                    if (enabled)
                    {
                        card.IsDraggable = true;
                    }
                    else
                    {
                        card.IsDraggable = false;
                    }
                }
            }
        }
    }
    CardComponent SpawnCard(CardDefinition def, int x, int y, int stackPos)
    {
        // Layer 0 sits on the grid point. Each higher layer is offset 3 more canvas units, scaled
        // by Canvas.scaleFactor. For layer 3 with scaleFactor 2 the offset is -18, which
        // GetPositionInGrid subtracts from y, so the card sits 18 units higher. Any other layer
        // number keeps 0.
        float offset = 0;
        switch (stackPos)
        {
            case 0:
                offset = 0;
                break;
            case 1:
                offset = -3f * Canvas.scaleFactor;
                break;
            case 2:
                offset = -6f * Canvas.scaleFactor;
                break;
            case 3:
                offset = -9f * Canvas.scaleFactor;
                break;
        }
        Vector3 position = GetPositionInGrid(x, y, offset);

        CardReferences cardGameObject =
            Instantiate(CardPrefab, position,
                Quaternion.identity, CardContainer.transform);
        cardGameObject.name = "CardImage";

        // The card type decides which CardComponent subclass is added at runtime. The deck should
        // hold only these four types, because card is used right after this switch.
        CardComponent card = null;
        switch (def.Type)
        {
            case CardType.Row:
                card = cardGameObject.gameObject.AddComponent<RowCardComponent>();
                break;
            case CardType.Column:
                card = cardGameObject.gameObject.AddComponent<ColumnCardComponent>();
                break;
            case CardType.Swap:
                card = cardGameObject.gameObject.AddComponent<SwapCardComponent>();
                break;
            case CardType.Scroll:
                card = cardGameObject.gameObject.AddComponent<ScrollCardComponent>();
                break;
        }

        card.CardOffset = offset;
        card.CardPosition = position;
        // Start and target are equal, so the move lerp leaves the card in place until a play gives
        // it a new target.
        card.TargetPosition = position;
        card.CardReferences = cardGameObject;
        card.PositionInStack = stackPos;
        // Starts hidden. FirstCardPlacement activates the card when its layer's turn comes.
        card.gameObject.SetActive(false);
        card.CardDefinition = def;
        card.GridManager = this;
        cardGameObject.CardFrontImage.sprite = def.CardSprite;
        card.xGrid = x;
        card.yGrid = y;
        // Called once the definition, references and grid cell have all been assigned.
        card.UpdateImage();
        return card;
    }

    /// <summary>
    /// Exchanges the entire stacks of the two cells, not just their top cards, so swapCard travels
    /// with its stack to otherCard's cell. UpdateCardsToGridPosition rewrites each moved card's
    /// xGrid and yGrid. UpdateStack later relies on those values to pop the played card from the
    /// correct cell.
    /// </summary>
    public void Swap(CardComponent swapCard, CardComponent otherCard)
    {
        int x1 = swapCard.xGrid;
        int y1 = swapCard.yGrid;

        int x2 = otherCard.xGrid;
        int y2 = otherCard.yGrid;
        
        var tempCard1 = CardInstances[x1, y1];
        var tempCard2 = CardInstances[x2, y2];

        (tempCard1, tempCard2) = (tempCard2, tempCard1);

        // Only these writes change the board; swapping the local variables alone just swaps
        // references.
        CardInstances[x1, y1] = tempCard1;
        CardInstances[x2, y2] = tempCard2;

        UpdateCardsToGridPosition(tempCard1, x1, y1);
        // The stack now in swapCard's old cell goes to the front of the sibling order, so it draws
        // beneath. The stack enumerates from top to bottom and each card is moved to index 0, so
        // the bottom card ends first and the stack keeps its own drawing order.
        foreach (CardComponent card in tempCard1)
        {
            card.transform.SetAsFirstSibling();
        }
        UpdateCardsToGridPosition(tempCard2, x2, y2);
        // Nothing moves on screen until InitializeDiscard resets the lerp clock.
        InitializeDiscard(swapCard);
    }

    /// <summary>
    /// Rotates one row right by one cell, with wrap-around. Afterwards cell 0 holds the old cell 2,
    /// cell 1 the old cell 0 and cell 2 the old cell 1. Top, Middle and Down map to y = 2, 1 and 0.
    /// If scrollCard lies in the chosen row, it moves along and its grid coordinates update.
    /// </summary>
    public void Scroll(CardComponent scrollCard, RowID row)
    {
        int x1 = scrollCard.xGrid;
        int y1 = scrollCard.yGrid;

        Stack<CardComponent> row1;
        Stack<CardComponent> row2;
        Stack<CardComponent> row3;

        switch (row)
        {
            case RowID.Top :
                row1 = CardInstances[0, 2];
                row2 = CardInstances[1, 2];
                row3 = CardInstances[2, 2];
                (row1, row2, row3) = (row3, row1, row2);
            
                // The rotated stacks must be written back for the board to change. The grid
                // updates below then retarget every card in the row.
                CardInstances[0, 2] = row1;
                CardInstances[1, 2] = row2;
                CardInstances[2, 2] = row3;
            
                UpdateCardsToGridPosition(row1, 0, 2);
                // Each stack is sent to the front of the sibling order in x order 0, 1, 2. The
                // stack that ends in cell 2 is handled last, so it ends first in sibling order and
                // draws beneath the other two.
                foreach (CardComponent card in row1)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row2, 1, 2);
                foreach (CardComponent card in row2)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row3, 2, 2);
                foreach (CardComponent card in row3)
                {
                    card.transform.SetAsFirstSibling();
                }
            break;
            case RowID.Middle :
                row1 = CardInstances[0, 1];
                row2 = CardInstances[1, 1];
                row3 = CardInstances[2, 1];
                (row1, row2, row3) = (row3, row1, row2);
            
                CardInstances[0, 1] = row1;
                CardInstances[1, 1] = row2;
                CardInstances[2, 1] = row3;
            
                UpdateCardsToGridPosition(row1, 0, 1);
                foreach (CardComponent card in row1)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row2, 1, 1);
                foreach (CardComponent card in row2)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row3, 2, 1);
                foreach (CardComponent card in row3)
                {
                    card.transform.SetAsFirstSibling();
                }
            break;
            
            // Down is the bottom row, y = 0.
            case RowID.Down :
                row1 = CardInstances[0, 0];
                row2 = CardInstances[1, 0];
                row3 = CardInstances[2, 0];
                (row1, row2, row3) = (row3, row1, row2);
            
                CardInstances[0, 0] = row1;
                CardInstances[1, 0] = row2;
                CardInstances[2, 0] = row3;
            
                UpdateCardsToGridPosition(row1, 0, 0);
                foreach (CardComponent card in row1)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row2, 1, 0);
                foreach (CardComponent card in row2)
                {
                    card.transform.SetAsFirstSibling();
                }
                UpdateCardsToGridPosition(row3, 2, 0);
                foreach (CardComponent card in row3)
                {
                    card.transform.SetAsFirstSibling();
                }

            break;
        }
        
        // Discarding starts only after all three stacks of the row have new targets.
        InitializeDiscard(scrollCard);
    }

    /// <summary>
    /// Exchanges rowCard's row y with row y2, cell by cell, keeping each stack in its column. x2
    /// and x3 are the two other columns. Example: rowCard at (1,0) with Top gives y2 = 2 and swaps
    /// (0,0)↔(0,2), (1,0)↔(1,2) and (2,0)↔(2,2), so the card ends at (1,2). If the target row is
    /// the card's own row, each cell swaps with itself and the board is unchanged, but the card is
    /// still discarded.
    /// </summary>
    public void Row(CardComponent rowCard, RowID row)
    {
        int x = rowCard.xGrid;
        int y = rowCard.yGrid;

        int x2 = 0;
        int x3 = 0;
        int y2 = 0;
        
        // x = 1 gives x2 = 0 and x3 = 2, so the three cells cover every column exactly once. An x
        // outside 0..2 leaves both at 0.
        if (x == 0)
        {
            x2 = 2;
            x3 = 1;
        }
        else if (x == 1)
        {
            x2 = 0;
            x3 = 2;
        }
        else if (x == 2)
        {
            x2 = 1;
            x3 = 0;   
        }

        Stack<CardComponent> tempCard1 = CardInstances[x2, y];
        Stack<CardComponent> tempCard2 = CardInstances[x, y];
        Stack<CardComponent> tempCard3 = CardInstances[x3, y];
        switch (row)
        {
            case RowID.Top :
                y2 = 2;
                break;
            case RowID.Middle :
                y2 = 1;
                break;
            case RowID.Down :
                y2 = 0;
                break;
        }
        Stack<CardComponent> tempCard1B = CardInstances[x2, y2];
        Stack<CardComponent> tempCard2B = CardInstances[x, y2];
        Stack<CardComponent> tempCard3B = CardInstances[x3, y2];
        
        (tempCard1, tempCard1B) = (tempCard1B, tempCard1);
        (tempCard2, tempCard2B) = (tempCard2B, tempCard2);
        (tempCard3, tempCard3B) = (tempCard3B, tempCard3);

        // Write-back of the stacks that arrived in rowCard's original row.
        CardInstances[x2, y] = tempCard1;
        CardInstances[x, y] = tempCard2;
        CardInstances[x3, y] = tempCard3;
        
        CardInstances[x2, y2] = tempCard1B;
        CardInstances[x, y2] = tempCard2B;
        CardInstances[x3, y2] = tempCard3B;
        
        UpdateCardsToGridPosition(tempCard1, x2, y);
        UpdateCardsToGridPosition(tempCard2, x, y);
        UpdateCardsToGridPosition(tempCard3, x3, y);
        // The stacks arriving in rowCard's original row go to the front of the sibling order, so
        // they draw beneath the row being moved away.
        foreach (CardComponent card in tempCard1)
        {
            card.transform.SetAsFirstSibling();
        }
        foreach (CardComponent card in tempCard2)
        {
            card.transform.SetAsFirstSibling();
        }
        foreach (CardComponent card in tempCard3)
        {
            card.transform.SetAsFirstSibling();
        }
        // The stacks that left row y, rowCard's own included, are retargeted to row y2.
        UpdateCardsToGridPosition(tempCard1B, x2, y2);
        UpdateCardsToGridPosition(tempCard2B, x, y2);
        UpdateCardsToGridPosition(tempCard3B, x3, y2);
        InitializeDiscard(rowCard);
    }

    /// <summary>
    /// Same as Row but for columns: columnCard's column x is exchanged with column x2, and y2 and
    /// y3 are the two other rows. Example: columnCard at (2,2) with Left gives x2 = 0, y2 = 0 and
    /// y3 = 1, so columns 2 and 0 trade all three stacks and the card ends at (0,2).
    /// </summary>
    public void Column(CardComponent columnCard, ColumnID column)
    {
        int x = columnCard.xGrid;
        int y = columnCard.yGrid;
        
        int y2 = 0;
        int y3 = 0;
        int x2 = 0;
        
        // y = 0 gives y2 = 1 and y3 = 2, so the three cells cover every row once. Any other y
        // leaves both at 0.
        if (y == 0)
        {
            y2 = 1;
            y3 = 2;
        }
        else if (y == 1)
        {
            y2 = 2;
            y3 = 0;
        }
        else if (y == 2)
        {
            y2 = 0;
            y3 = 1;
        }

        Stack<CardComponent> tempCard1 = CardInstances[x, y2];
        Stack<CardComponent> tempCard2 = CardInstances[x, y];
        Stack<CardComponent> tempCard3 = CardInstances[x, y3];
        switch (column)
        {
            case ColumnID.Left :
                x2 = 0;
                break;
            case ColumnID.Middle :
                x2 = 1;
                break;
            case ColumnID.Right :
                x2 = 2;
                break;
        }
        
        Stack<CardComponent> tempCard1B = CardInstances[x2, y2];
        Stack<CardComponent> tempCard2B = CardInstances[x2, y];
        Stack<CardComponent> tempCard3B = CardInstances[x2, y3];
        
        (tempCard1, tempCard1B) = (tempCard1B, tempCard1);
        (tempCard2, tempCard2B) = (tempCard2B, tempCard2);
        (tempCard3, tempCard3B) = (tempCard3B, tempCard3);

        // Column x now holds the stacks that came from column x2.
        CardInstances[x, y3] = tempCard3;
        CardInstances[x, y] = tempCard2;
        CardInstances[x, y2] = tempCard1;
        
        CardInstances[x2, y3] = tempCard3B;
        CardInstances[x2, y] = tempCard2B;
        CardInstances[x2, y2] = tempCard1B;
        
        UpdateCardsToGridPosition(tempCard1, x, y2);
        UpdateCardsToGridPosition(tempCard2, x, y);
        UpdateCardsToGridPosition(tempCard3, x, y3);
        // The arriving stacks are sent to the front in order y3, y, y2, so the stack at y2 ends
        // first and draws beneath the others.
        foreach (CardComponent card in tempCard3)
        {
            card.transform.SetAsFirstSibling();
        }
        foreach (CardComponent card in tempCard2)
        {
            card.transform.SetAsFirstSibling();
        }
        foreach (CardComponent card in tempCard1)
        {
            card.transform.SetAsFirstSibling();
        }
        UpdateCardsToGridPosition(tempCard1B, x2, y2);
        UpdateCardsToGridPosition(tempCard2B, x2, y);
        UpdateCardsToGridPosition(tempCard3B, x2, y3);
        InitializeDiscard(columnCard);
    }

    /// <summary>
    /// y picks the array (0 bottom, 1 middle, any other value top) and x indexes into it, so x must
    /// lie within that array's length. The offset is subtracted from y; the negative layer offsets
    /// from SpawnCard raise higher layers.
    /// </summary>
    Vector3 GetPositionInGrid(int x, int y, float offset)
    {
        switch (y)
        {
            case 0 : 
                return new Vector3(GridPositionsBot[x].transform.position.x,
                    GridPositionsBot[x].transform.position.y - offset, GridPositionsBot[x].transform.position.z);
            case 1 : 
                return new Vector3(GridPositionsMid[x].transform.position.x,
                    GridPositionsMid[x].transform.position.y - offset, GridPositionsMid[x].transform.position.z);
            default : 
                return new Vector3(GridPositionsTop[x].transform.position.x,
                    GridPositionsTop[x].transform.position.y - offset, GridPositionsTop[x].transform.position.z);
        }
    }
    
    /// <summary>
    /// Passes straight through to GetPositionInGrid.
    /// </summary>
    Vector3 CardPositionWithGirdValues(int x, int y, float offset)
    {
        Vector3 newPosition = GetPositionInGrid(x, y, offset);
        return newPosition;
    }

    /// <summary>
    /// Each card keeps its own CardOffset, so the layer stagger survives the move. Only
    /// TargetPosition changes; CardPosition still holds the old spot and serves as the lerp's
    /// start.
    /// </summary>
    void UpdateCardsToGridPosition(Stack<CardComponent> stack, int x, int y)
    {
        foreach (CardComponent card in stack)
        {
            card.xGrid = x;
            card.yGrid = y;
            card.TargetPosition = CardPositionWithGirdValues(card.xGrid, card.yGrid, card.CardOffset); 
        }
    }
    /// <summary>
    /// Resets the lerp clock so MoveCardsToNewPosition runs from t = 0 toward the new targets. It
    /// schedules DiscardCard 1 s later; with the default 0.5 s MoveAnimationDuration, the move
    /// finishes first.
    /// </summary>
    public void InitializeDiscard(CardComponent card)
    {
        IsMovingCards = true;
        _startAnimationTime = Time.time;
        TimeSinceLastDiscardedCard = Time.time;

        //DOTween.Sequence for logic timing
        Sequence discardSeq = DOTween.Sequence();
        // SetDelay holds back the whole sequence, so the callback fires 1 s after this call.
        discardSeq
            .AppendCallback(() =>
            {
                DiscardCard(card);
            })
            .SetDelay(1f);
    }

    /// <summary>
    /// Builds the post-move timeline: rescore, wait 0.5, score pop with a 0.4 s heart pulse, wait
    /// 0.5, then the affinity bonus if it applies (another 0.4 s pulse and 0.5 s wait). Then
    /// particles off, the move to the discard pile, a 0.5 s wait, the stack pop, another 0.5 s
    /// wait, and EndTurn. Without the bonus, EndTurn comes 2.4 s in; with it, 3.3 s.
    /// </summary>
    public void DiscardCard(CardComponent card)
    {
        var cardType = card.CardDefinition.Type;
        // As the last sibling, the card draws above everything else while it leaves.
        card.transform.SetAsLastSibling();
        // Turning off its collider keeps the leaving card from being picked up again.
        card.CardReferences.cardBoxCollider.enabled = false;
        DiscardSequence = DOTween.Sequence();
        // Rescores after the move, so the popped score reflects the card's new neighbours.
        DiscardSequence.AppendCallback(() =>
        {
            UpdateAllCards();
        });
        DiscardSequence.AppendInterval(0.5f);
        DiscardSequence.AppendCallback(() =>
        {
            AddCardScoreToTotal(card);
        });

        // Heart animation
        DiscardSequence.Append(card.CardReferences.HeartImage.transform.DOScale(1.7f, 0.2f));
        DiscardSequence.Append(card.CardReferences.HeartImage.transform.DOScale(1f, 0.2f));

        DiscardSequence.AppendInterval(0.5f);

        //Check Affinity for bonus
        if (cardType == AffinityManager.CurrentAffinity)
        {
            // The affinity test runs when this sequence is built, before EndTurn advances the
            // affinity. This callback shows the card's score a second time.
            DiscardSequence.AppendCallback(() =>
            {
                AddCardScoreToTotal(card, doubled: true);
            });
            DiscardSequence.AppendCallback(() =>
            {
                AffinityHeart.GetComponent<AffinityHeart>().Animate();
            });
            DiscardSequence.Append(card.CardReferences.HeartImage.transform.DOScale(1.7f, 0.2f));
            DiscardSequence.Append(card.CardReferences.HeartImage.transform.DOScale(1f, 0.2f));
            DiscardSequence.AppendInterval(0.5f);
        }

        DiscardSequence.AppendCallback(() =>
        {
            card.GetComponent<Draggable>().CardSelector.ActiveParticles(false);
        });
        DiscardSequence.AppendCallback(() =>
        {
            // The selector is reparented to CardContainer before the card heads to the discard
            // pile.
            card.GetComponent<Draggable>().CardSelector.transform.SetParent(CardContainer.transform);
        });
        DiscardSequence.AppendCallback(() =>
        {
            card.MoveToDiscardPile();
        });
        DiscardSequence.AppendInterval(0.5f);
        DiscardSequence.AppendCallback(() =>
        {
            // Pops the card from the cell given by its current xGrid and yGrid, which the move
            // updated, and reveals the card beneath.
            UpdateStack(card);
        });
        DiscardSequence.AppendInterval(0.5f);
        DiscardSequence.AppendCallback(() =>
        {
            // Last step of the timeline, so the next turn starts only after the card has left the
            // board.
            EndTurn();
        });
    }

    /// <summary>
    /// Advances the affinity, waits 0.5 s, then rescores every card under the new board.
    /// </summary>
    public void EndTurn()
    {
        // Next Affinity
        var discardSeq = DOTween.Sequence();
        discardSeq.AppendCallback(() =>
        {
            AffinityManager.NextAffinity();
        });
        discardSeq.AppendInterval(0.5f);
        discardSeq.AppendCallback(() =>
        {
            //Update card states
            UpdateAllCards();
        });
        // FirstPlay is static and stays true for the session even after step 23 saves 0. So every
        // later turn still calls TutorialNextStep; steps past 23 match no case and only raise the
        // counter.
        if (FirstPlay == true)
        {
            discardSeq.AppendInterval(0.5f);
            discardSeq.AppendCallback(() => { TutorialNextStep(); });
        }

        // CheckEndGame sets LastCardPlayed. Once it is set, the next EndTurn marks the game
        // finished immediately, when the sequence is built, instead of checking again.
        if (LastCardPlayed == false)
        {
            discardSeq.AppendCallback(() =>
            {
                CheckEndGame();
            });
        }
        else
        {
            IsGameFinished = true;
        }
    }

    /// <summary>
    /// Expects the card to be the top of the stack at its current cell; Pop removes whatever is on
    /// top.
    /// </summary>
    public void UpdateStack(CardComponent card)
    {
        CardInstances[card.xGrid, card.yGrid].Pop();
        // A non-empty stack gets its new top redrawn and flipped face up. An emptied cell is
        // handled by the EmptySpaces check after the next move.
        if (CardInstances[card.xGrid, card.yGrid].Any())
        {
            CardInstances[card.xGrid, card.yGrid].Peek().UpdateImage();
            CardInstances[card.xGrid, card.yGrid].Peek().FlipCard();
        }
    }
    
    /// <summary>
    /// Spawns a "+score" text at the card. It also builds a sequence that spawns one heart particle
    /// per score point, 0.3 s apart: a score of 4 gives 4 particles over 1.2 s. A score of 0 or
    /// less spawns no particles, but the text still appears.
    /// </summary>
    public void AddCardScoreToTotal(CardComponent card, bool doubled = false)
    {
        GameObject heartParticle = new GameObject();
        Destroy(heartParticle);
        var scoreText = Instantiate(ScoreTextPrefab, card.gameObject.transform.position, Quaternion.identity, ScoreTextContainer.transform);
        scoreText.Score = card.Score;

        var scoreSeq = DOTween.Sequence();

        for (int i = 0; i < card.Score; i++)
        {
            // The two callbacks share the captured heartParticle variable. Each SetAsFirstSibling
            // therefore acts on the particle created by the callback just before it, drawing it
            // beneath the score text.
            scoreSeq.AppendCallback(() =>
            {
                heartParticle = Instantiate(HeartParticle, card.gameObject.transform.position, Quaternion.identity, ScoreTextContainer.transform);
            });
            scoreSeq.AppendCallback(() =>
            {
                heartParticle.transform.SetAsFirstSibling();
            });
            scoreSeq.AppendInterval(0.3f);
        }
        scoreText.GetComponent<TextMeshProUGUI>().text = "+" + card.Score;
    }

    /// <summary>
    /// The game is on its last card when 8 of the 9 cells are empty and the remaining cell holds
    /// exactly one card. If the remaining cell still holds two or more cards, play continues and
    /// CanPlayCard is set again.
    /// </summary>
    public void CheckEndGame()
    {
        int emptySlot = 0;
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                if (CardInstances[x, y].Count() == 0)
                {
                    emptySlot++;
                }
            }
        }
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                // With exactly eight empty cells only one cell can pass this test, so LastCard is
                // set at most once per call.
                if (emptySlot == 8 &&
                    CardInstances[x, y].Count() == 1)
                {
                    LastCard = CardInstances[x, y].Peek();
                    // EndGame runs from a sequence callback on a later tween update, not inside
                    // this call.
                    var lastCardSeq = DOTween.Sequence();
                    lastCardSeq.AppendCallback(() =>
                    {
                        EndGame();
                    });
                    LastCardPlayed = true;
                }
            }
        }

        if (LastCardPlayed == false)
        {
            CanPlayCard = true;
        }
    }

    public void EndGame()
    {
        LastCard.PlayLastCard();
    }

    /// <summary>
    /// Merges this game's score with the stored list and keeps the best three. Example: stored 120,
    /// 80, 0 plus a new 95 saves 120, 95, 80. The list always has at least four entries here, so
    /// indices 0 to 2 exist.
    /// </summary>
    public void SaveHighscore()
    {
        CurrentHighscore = TotalScore.Score;
        Highscores.Add(CurrentHighscore);
        int[] orderedHighscores = Highscores.OrderByDescending(x => x).Take(3).ToArray();
        PlayerPrefs.SetInt("Highscore1", orderedHighscores[0]);
        PlayerPrefs.SetInt("Highscore2", orderedHighscores[1]);
        PlayerPrefs.SetInt("Highscore3", orderedHighscores[2]);
    }

    /// <summary>
    /// Seconds between two revealed layers during the opening placement.
    /// </summary>
    public float TimeBetweenPlacment { get; set; } = 0.1f;

    /// <summary>
    /// Counts down from 3 to -1. Stack enumeration starts at the top, so ElementAt(3) is the bottom
    /// layer.
    /// </summary>
    public int PlacementRank { get; set; } = 3;

    /// <summary>
    /// Each call reveals one layer in all nine cells, bottom layer first, and needs every stack to
    /// still hold four cards. The fifth call, at rank -1, ends the placement and starts the opening
    /// flip.
    /// </summary>
    public void FirstCardPlacement(int rank)
    {
        if (PlacementRank >= 0)
        {
            CardInstances[0, 0].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[0, 1].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[0, 2].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[1, 0].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[1, 1].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[1, 2].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[2, 0].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[2, 1].ElementAt(PlacementRank).gameObject.SetActive(true);
            CardInstances[2, 2].ElementAt(PlacementRank).gameObject.SetActive(true);
            TimeSinceLastPlacement = Time.time;
            PlacementRank--;
        }
        else
        {
            IsDoingFirstPlacement = false;
            FlipInitialCards();
        }
    }

    public void MoveCardsToNewPosition()
    {
        // Fraction of the move elapsed. For example, with a 0.5 s duration and 0.25 s elapsed, t =
        // 0.5 and cards sit halfway between their start and their target.
        float t = Mathf.Clamp01((Time.time - _startAnimationTime) / MoveAnimationDuration);
        // First pass - move animation
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                foreach (CardComponent card in CardInstances[x, y])
                {
                    card.transform.position = Vector3.Lerp(card.CardPosition, card.TargetPosition, t); 
                    // Clamp01 returns exactly 1 once the elapsed time reaches the duration, so
                    // this equality test is reliable. Committing the target makes it the start of
                    // the next move.
                    if (t == 1)
                    {
                        card.CardPosition = card.TargetPosition;
                    }
                }
            }
        }
        if (t == 1)
        {
            IsMovingCards = false;
            //Check empty space bool depending on card stack count
            foreach (var empty in EmptySpaces)
            {
                empty.CheckCardStackCount();
            }
        }
    }

    #region TUTORIAL

    /// <summary>
    /// Index of the next tutorial case to run. TutorialNextStep raises it after every call during
    /// first play.
    /// </summary>
    public int TutorialStep { get; set; }
    /// <summary>
    /// Set in the step before a card is introduced, so the next step can place the text box based
    /// on that card's row. The introducing step then clears it.
    /// </summary>
    public CardComponent CurrentPlayableCard { get; set; } //Use for moving the indicator around
    
    /// <summary>
    /// Each call runs one case for the current TutorialStep, then raises the counter. Calls come
    /// from Start (step 0), the end of the opening flip (step 3) and each EndTurn during first
    /// play. Outside first play it does nothing.
    /// </summary>
    public void TutorialNextStep()
    {
        if (FirstPlay == true)
        {
            //Set default focus on object
            Vector2 boxPos = new Vector2();
            // If the highlighted card sits in the middle row, the box goes to the top empty slot's
            // position; otherwise it goes to the middle one.
            if (CurrentPlayableCard != null)
            {
                if (CurrentPlayableCard.yGrid == 1)
                {
                    boxPos = TopEmpty.transform.position;
                }
                else
                {
                    boxPos = MiddleEmpty.transform.position;
                }
            }
            else
            {
                boxPos = MiddleEmpty.transform.position;
            }
            switch (TutorialStep)
            {
                case 0: //Text : Welcome
                    SetAllCardsDraggable(false);
                    // Awake's reshuffle guarantees these four top cards have the Swap, Scroll,
                    // Column and Row types.
                    FirstPlayableSwap = CardInstances[0, 2].Peek();
                    FirstPlayableScroll = CardInstances[1, 2].Peek();
                    FirstPlayableColumn = CardInstances[2, 2].Peek();
                    FirstPlayableRow = CardInstances[1, 1].Peek();
                    TextBox.ShowTextBox("Welcome to the world of " + ColoredText("Minikyns", TextColor.Gray) + "!\n\nTap to continue...", boxPos: boxPos);
                    break;
                case 1: //Text : Explain Minikyns
                    TextBox.ShowTextBox("" + ColoredText("Minikyns", TextColor.Gray) + 
                                        " are little creatures with magical abilities that help them reunite with their " + ColoredText("families",  TextColor.Gray) +
                                        " and get more " + ColoredText("love",  TextColor.Pink) +".", boxPos: boxPos);
                    break;
                case 2: //Animation : Show cards
                    // Starts the layer-by-layer reveal. The flip at its end calls step 3.
                    IsDoingFirstPlacement = true;
                    break;
                case 3: //Text : Four colors
                    TextBox.ShowTextBox("There are " + ColoredText("four family of Minikyns", TextColor.Gray) + 
                                        ", " + ColoredText("green", TextColor.Green) + ", " + ColoredText("yellow", TextColor.Yellow)+
                                        ", " + ColoredText("red", TextColor.Red) + ", and " + ColoredText("blue", TextColor.Blue) + ".", boxPos: boxPos);
                    // Only read by the next call, which places its text box relative to this card
                    // before the field is cleared.
                    CurrentPlayableCard = FirstPlayableSwap;
                    break;
                case 4: //Text : First color effect (green, show how the card need to be placed)
                    TextBox.ShowTextBox("" + ColoredText("Green Minikyns", TextColor.Green) + 
                                        " can move anywhere, swapping position with any " + ColoredText("Minikyn", TextColor.Gray) + " occupying the space.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(FirstPlayableSwap.gameObject, 0, 70, ArrowRotation.None);

                    OverlayTutorial.ChangeFocus(FirstPlayableSwap.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    CurrentPlayableCard = null;
                    break;
                case 5: //Text : Try first card
                    TextBox.ShowTextBox("C'mon, try it!\n\nDrag a " + ColoredText("Green Minikyn", TextColor.Green) + " on another one.", 
                        boxPos: boxPos);
                    break;
                case 6: //Logic : Enable drag for swap
                    // Only this card is draggable. Playing it ends a turn, and that EndTurn
                    // advances to step 7.
                    FirstPlayableSwap.IsDraggable = true;
                    break;
                case 7: //Text : Bravo, second color
                    TextBox.ShowTextBox("Great! Now let's see what other " + ColoredText("Minikyns", TextColor.Gray) + " can do.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);
                    CurrentPlayableCard = FirstPlayableScroll;
                    break;
                case 8: //Text : Yellow second effect
                    TextBox.ShowTextBox("" + ColoredText("Yellow Minikyns", TextColor.Yellow) + " can push each " + ColoredText("Minikyn", TextColor.Gray) + " of another row to the right.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(FirstPlayableScroll.gameObject, 0, 70, ArrowRotation.None);

                    OverlayTutorial.ChangeFocus(FirstPlayableScroll.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    CurrentPlayableCard = null;
                    break;
                case 9: //Logic : Enable scroll
                    FirstPlayableScroll.IsDraggable = true;
                    break;
                case 10: //Text : Bravo, third color
                    TextBox.ShowTextBox("Awesome!", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);
                    CurrentPlayableCard = FirstPlayableColumn;
                    break;
                case 11: //Text : Red third effect
                    TextBox.ShowTextBox("" + ColoredText("Red Minikyns", TextColor.Red) + " can exchange their whole column with another column.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(FirstPlayableColumn.gameObject, 0, 70, ArrowRotation.None);
                    OverlayTutorial.ChangeFocus(FirstPlayableColumn.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    CurrentPlayableCard = null;
                    break;
                case 12: //Logic : Enable drag for the red card
                    FirstPlayableColumn.IsDraggable = true;
                    break;
                case 13: //Text : Bravo, fourth color
                    TextBox.ShowTextBox("Good!", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);
                    CurrentPlayableCard = FirstPlayableRow;
                    break;
                case 14: //Text : Blue fourth effect
                    TextBox.ShowTextBox("Finally, " + ColoredText("blue Minikyns", TextColor.Blue) + " can exchange their whole row with another row.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(FirstPlayableRow.gameObject, 0, 70, ArrowRotation.None);
                    OverlayTutorial.ChangeFocus(FirstPlayableRow.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    CurrentPlayableCard = null;
                    break;
                case 15: //Logic : Enable drag for the blue card
                    FirstPlayableRow.IsDraggable = true;
                    break;
                case 16: //Text : Explain starting place of base card
                    TextBox.ShowTextBox("Wonderful! Let see how they can obtain more " + ColoredText("love",  TextColor.Pink) + ".", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);

                    // Restores dragging for every card before free play.
                    SetAllCardsDraggable(true);
                    break;
                case 17: //Text : Explain base card starting value
                    TextBox.ShowTextBox("Every " + ColoredText("Minikyn", TextColor.Gray) + " has a " + ColoredText("love",  TextColor.Pink) + 
                                        " value which increase for each adjacent " + ColoredText("Minikyn", TextColor.Gray) + " of the same " + ColoredText("family",  TextColor.Gray) + ".", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    // Points at the heart of the card at (0,2); Peek needs that cell to be
                    // non-empty.
                    IndicationArrow.GoToTarget(CardInstances[0, 2].Peek().gameObject, 48, 42, ArrowRotation.Left);
                    OverlayTutorial.ChangeFocus(CardInstances[0, 2].Peek().CardReferences.HeartImage.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    break;
                case 18: //Text : Explain total score
                    TextBox.ShowTextBox("Before a " + ColoredText("Minikyn", TextColor.Gray) + " leaves the playground, their " + ColoredText("love",  TextColor.Pink) 
                                        + " value is added to the total " + ColoredText("love",  TextColor.Pink) + " value.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(TotalScore.gameObject, 2, -20, ArrowRotation.Flip);
                    OverlayTutorial.ChangeFocus(TotalScore.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    break;
                case 19: //Normal Text
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);
                    OverlayTutorial.OverlayDisabled();
                    break;
                case 20: //Text : Explain Affinity
                    TextBox.ShowTextBox("One last thing!\n\nEach turn, this indicator shows which " + 
                                        ColoredText("Minikyn family",  TextColor.Gray) + 
                                        " have their " + ColoredText("love",  TextColor.Pink) + " value doubled for that turn.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(AffinityHeart.gameObject, 0, -24, ArrowRotation.Flip);
                    OverlayTutorial.ChangeFocus(AffinityHeart.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    break;
                case 21: //Text : Explain Affinity
                    TextBox.ShowTextBox("Here, you have a peek at which " + 
                                        ColoredText("Minikyn family",  TextColor.Gray) + 
                                        " will have their " + ColoredText("love",  TextColor.Pink) + " value doubled next turn.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(AffinityHeart.gameObject, -27, -8, ArrowRotation.Flip);
                    OverlayTutorial.ChangeFocus(AffinityManager.SecondAffinityObj);
                    OverlayTutorial.OverlayEnabled();
                    break;
                case 22: //Text : Pause
                    TextBox.ShowTextBox("You can always replay the tutorial from the setting menu.", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(PauseButton.gameObject, 0, -32, ArrowRotation.Flip);
                    OverlayTutorial.ChangeFocus(PauseButton.gameObject);
                    OverlayTutorial.OverlayEnabled();
                    break;
                case 23 : //Text : Finish
                    TextBox.ShowTextBox("Now go and spread the " + ColoredText("love",  TextColor.Pink) + "!", boxPos: boxPos);
                    IndicationArrow.NewTarget = true;
                    IndicationArrow.GoToTarget(DiscardPile.gameObject, 0, 70, ArrowRotation.None);
                    OverlayTutorial.OverlayDisabled();
                    // Saves 0 so the next launch skips the tutorial. The static FirstPlay keeps
                    // its value for this session.
                    PlayerPrefs.SetInt("FirstPlay", 0);
                    break;
            }
            TutorialStep++;
        }
    }

    /// <summary>
    /// Wraps the text in a TextMeshPro rich-text color tag picked by color. A value with no case
    /// returns the text unchanged.
    /// </summary>
    public string ColoredText(string text, TextColor color)
    {
        switch (color)
        {
            case TextColor.Green :
                return "<color=#2db380>" + text + "</color>";
            case TextColor.Gray :
                return "<color=#7c93a1>" + text + "</color>";
            case TextColor.Blue :
                return "<color=#529dcc>" + text + "</color>";
            case TextColor.Pink :
                return "<color=#cc528a>" + text + "</color>";
            case TextColor.Red :
                return "<color=#b32d5f>" + text + "</color>";
            case TextColor.Yellow :
                return "<color=#f7db25>" + text + "</color>";
            default :
                return text;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Set to 3 in Awake together with Rows; every board loop uses them as bounds.
    /// </summary>
    private int Columns;

    private int Rows;

    public bool CanPlayCard { get; set; } = true;

    public Canvas Canvas;

    public Sprite Sprite;

    public float CardSize { get; private set; } = 0.9f;

    public DeckDefinition Deck;

    public CardReferences CardPrefab;

    public ScoreText ScoreTextPrefab;
    
    public TotalScore TotalScore;
    
    public HighscoreWindow HighscoreWindow;
    
    public GameObject ColumnActionFirst;
    public GameObject ColumnActionSecond;
    public GameObject ScrollActionFirst;    
    public GameObject ScrollActionSecond;
    public GameObject TopEmpty;    
    public GameObject TopLeftEmpty;
    public GameObject TopRightEmpty;
    public GameObject MiddleEmpty;
    public GameObject RightEmpty;
    public GameObject LeftEmpty;
    public GameObject DownEmpty;
    public GameObject DownLeftEmpty;
    public GameObject DownRightEmpty;

    public GameObject CardAction;

    public List<GameObject> CardActions;

    /// <summary>
    /// Replaced by each DiscardCard call, so it always refers to the latest discard timeline.
    /// </summary>
    public Sequence DiscardSequence;
    
    public GameObject CardContainer;
    public GameObject ScoreTextContainer;

    public GameObject Grid;
    public GameObject DiscardPile;
    public GameObject Background;
    public GameObject PauseMenu;
    public GameObject AffinityHeart;
    public GameObject HeartParticle;
    public GameObject PauseButton;
    
    public TextBox TextBox;
    
    public IndicationArrow IndicationArrow;
    
    public AffinityManager AffinityManager;
    
    public Transform[] GridPositionsBot;
    public Transform[] GridPositionsMid;
    public Transform[] GridPositionsTop;


    
    [Header("Animations")]
    public bool IsMovingCards;
    /// <summary>
    /// Time.time when the current move began; MoveCardsToNewPosition measures its progress from
    /// here.
    /// </summary>
    private float _startAnimationTime;
    public bool IsFlippingInitialCards;
    public Sequence FlipSequence;

    [Header("EmptySpaces")]
    public EmptySpaceComponent[] EmptySpaces;


    //Stats
    public int CurrentHighscore;
    /// <summary>
    /// Static, so it is shared by all instances and keeps its value across scene loads. Awake sets
    /// it from PlayerPrefs.
    /// </summary>
    public static bool FirstPlay;
    public CardComponent FirstPlayableSwap;
    public CardComponent FirstPlayableScroll;
    public CardComponent FirstPlayableColumn;
    public CardComponent FirstPlayableRow;
    private bool _gameStarted;
    /// <summary>
    /// Length of a board move in seconds. It should stay below the 1 s delay in InitializeDiscard
    /// so moves finish before the discard starts.
    /// </summary>
    public float MoveAnimationDuration = 0.5f;
    /// <summary>
    /// Filled with three stored scores in Awake. SaveHighscore appends to it before taking the top
    /// three.
    /// </summary>
    public List<int> Highscores { get; private set; } = new List<int>();

    #endregion

    #region RuntimeProperties
    
    /// <summary>
    /// One stack per cell, indexed [x, y], with the visible card on top. Moves exchange whole
    /// stacks between cells rather than single cards.
    /// </summary>
    public virtual Stack<CardComponent>[,] CardInstances { get; set; }
    
    public bool IsGamePaused { get; set; }

    //Card Select
    public CardComponent SelectedCard { get; set; }

    //Last Card
    public CardComponent CardJustPlayed { get; set; }

    public CardComponent LastCard { get; set; }
    /// <summary>
    /// Set by CheckEndGame once the single remaining card has been found. EndTurn then marks the
    /// game finished instead of checking again.
    /// </summary>
    public bool LastCardPlayed { get; set; }

    //Times events
    public float TimeSinceLastFlip { get; set; }
    public float TimeSinceGameStarted { get; set; }
    public float TimeSinceLastDiscardedCard { get; set; }
    /// <summary>
    /// Holds a Time.time timestamp of the last revealed layer, not a duration.
    /// </summary>
    public float TimeSinceLastPlacement { get; set; }

    //Tutorial
    public bool FirstSwapCardPlayed { get; set; }
    public bool SwapCardLearned { get; set; }
    public bool FirstScrollCardPlayed { get; set; }
    public bool ScrollCardLearned { get; set; }
    public bool FirstColumnCardPlayed { get; set; }
    public bool ColumnCardLearned { get; set; }
    public bool FirstRowCardPlayed { get; set; }
    public bool RowCardLearned { get; set; }

    public int PlacementRow { get; set; } = 0;
    public int PlacementColumn { get; set; } = 0;
    /// <summary>
    /// Set in Awake for a normal game, or by tutorial step 2, and cleared by FirstCardPlacement
    /// when the last layer is done.
    /// </summary>
    public bool IsDoingFirstPlacement { get; set; }
    /// <summary>
    /// Set only by EndTurn, after the last card has been played.
    /// </summary>
    public bool IsGameFinished { get; private set; }
    public Vector2 GridCenterPos { get; set; }

    # endregion
}
