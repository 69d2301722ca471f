/*
 * Drives one card on a 3 by 3 grid held by GridManager, where each CardInstances cell is a stack
 * and only its top card (Peek) counts as a neighbour. FlipCard records a start time, and Update
 * turns it into a flip animation that reveals the face through UpdateImage once the card's
 * horizontal scale passes zero. UpdateScore derives the score from how many orthogonal neighbours
 * share this card's type. Setting InDiscard makes the next Update fly the card to the discard pile
 * and destroy it. The virtual PlayCard overloads let derived cards react to each kind of drop
 * target.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardComponent : MonoBehaviour
{
    public CardReferences CardReferences;
    /// <summary>
    /// Column and row of this card's cell in GridManager.CardInstances; the neighbour lookups
    /// expect values from 0 to 2.
    /// </summary>
    public int xGrid;
    public int yGrid;

    public bool Visible = false;
    /// <summary>
    /// Both start at 1, the value CalculateScore gives a card with no matching neighbours.
    /// </summary>
    public int Score { get; set; } = 1;
    public int PreviousScore { get; set; } = 1;

    public bool IsDraggable { get; set; } = true;
    public DropTargetType TargetType = DropTargetType.Card;

    public CardDefinition CardDefinition;
    public Sprite ScoreSprite { get; set; }

    /// <summary>
    /// Static, so all cards share one back sprite, built only by the first Awake that finds it
    /// null.
    /// </summary>
    public static Sprite CardBack { get; set; }

    public float FlipAnimationDuration = 0.5f;
    [Header("Animations")] public bool IsFlipping = false;
    /// <summary>
    /// Set by FlipCard; Update measures flip progress from it.
    /// </summary>
    private float _startAnimationTime;

    public Vector3 CardPosition { get; set; }
    public float CardOffset { get; set; }

    public int PositionInStack { get; set; }

    public bool InDiscard { get; set; }

    public Vector3 TargetPosition;

    public GridManager GridManager { get; set; }

    public static List<Sprite> ScoreImages { get; set; }

    private void Awake()
    {
        //for some reason CardBack being static keeps the sprite from being removed the second time the game is loaded.
        if (CardBack == null)
        {
            Texture2D cardBackTexture = (Texture2D)Resources.Load("Sprites/CardBack");
            // A pivot of (0,0) puts the sprite's origin at its bottom-left corner.
            CardBack = Sprite.Create(cardBackTexture, new Rect(0, 0, cardBackTexture.width, cardBackTexture.height), new Vector2(0, 0));
        }
    }

    private void Update()
    {
        // Fraction of FlipAnimationDuration elapsed since the last FlipCard, clamped to 0..1; for
        // example, 0.3 s into a 0.5 s flip gives 0.6.
        var animationProgress = Mathf.Clamp01((Time.time - _startAnimationTime) / FlipAnimationDuration);

        if (InDiscard == true)
        {
            // The flag is cleared before the move so the discard tween starts only once, not on
            // every frame.
            InDiscard = false;
            MoveToDiscardPile();
        }

        if (IsFlipping == true)
        {
            // The child Image named CardImage is looked up every frame while flipping; its
            // transform is the one being mirrored.
            var spriteTransform = GetComponentsInChildren<Image>().FirstOrDefault(x => x.name == "CardImage").GetComponent<RectTransform>();
            var from = new Vector3(-1.0f, 1.0f, 1.0f);
            var to = new Vector3(1.0f, 1.0f, 1.0f);
            // Scale x runs from -1 (mirrored) to 1; at progress 0.6 it is -1 + 2 × 0.6 = 0.2.
            spriteTransform.transform.localScale = Vector3.Lerp(from, to, animationProgress);

            // Past the halfway point the face is shown, and UpdateImage runs on every remaining
            // frame of the flip.
            if (spriteTransform.transform.localScale.x > 0)
            {
                Visible = true;
                UpdateImage();
            }

            // Clamp01 makes this exactly 1 once the full duration has passed, so the equality
            // check does end the flip.
            if (animationProgress == 1.0f)
            {
                IsFlipping = false;

                // Snaps back to unmirrored scale and records in GridManager when this flip
                // finished.
                spriteTransform.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                GridManager.TimeSinceLastFlip = Time.time;
            }
        }      
    }

    public void UpdateScore()
    {
        // Stores the new score and mirrors it into the score text; PreviousScore is not changed
        // here.
        Score = CalculateScore();
        this.CardReferences.CardScoreText.text = Score.ToString();
    }

    private int CalculateScore()
    {
        int myScore = 0;
        CardType[] adjancentAffinityTypes = GetAdjancentCardTypes();
        CardType myType = CardDefinition.Type;

        int similarCardCount = 0;
        for (int i = 0; i < adjancentAffinityTypes.Length; i++)
        {
            if (adjancentAffinityTypes[i] == myType)
            {
                similarCardCount++;
            }
        }

        // The score is the number of same-type neighbours plus one, so two matches give 3 and four
        // give 5.
        switch (similarCardCount)
        {
            case 0:
                myScore = 1;
                break;
            case 1:
                myScore = 2;
                break;
            case 2:
                myScore = 3;
                break;
            case 3:
                myScore = 4;
                break;
            case 4:
                myScore = 5;
                break;
        }

        return myScore;
    }

    public CardType[] GetAdjancentCardTypes()
    {
        // Slot order is 0 above (y+1), 1 below (y-1), 2 left (x-1), 3 right (x+1). Slots off the 3
        // by 3 grid are skipped and keep the enum's default value, while empty on-grid cells get
        // CardType.None.
        CardType[] adjancentCards = new CardType[4];
        int x = xGrid;
        int y = yGrid;

        if (y + 1 < 3)
        {
            if (GridManager.CardInstances[x, y + 1].Any())
            {
                adjancentCards[0] = GridManager.CardInstances[x, y + 1].Peek().CardDefinition.Type;
            }
            else
            {
                adjancentCards[0] = CardType.None;
            }
        }

        if (y - 1 >= 0)
        {
            if (GridManager.CardInstances[x, y - 1].Any())
            {
                adjancentCards[1] = GridManager.CardInstances[x, y - 1].Peek().CardDefinition.Type;
            }
            else
            {
                adjancentCards[1] = CardType.None;
            }
        }

        if (x - 1 >= 0)
        {
            if (GridManager.CardInstances[x - 1, y].Any())
            {
                adjancentCards[2] = GridManager.CardInstances[x - 1, y].Peek().CardDefinition.Type;
            }
            else
            {
                adjancentCards[2] = CardType.None;
            }
        }

        if (x + 1 < 3)
        {
            if (GridManager.CardInstances[x + 1, y].Any())
            {
                adjancentCards[3] = GridManager.CardInstances[x + 1, y].Peek().CardDefinition.Type;
            }
            else
            {
                adjancentCards[3] = CardType.None;
            }

        }

        return adjancentCards;
    }

    /// <summary>
    /// Uses the same slot order as GetAdjancentCardTypes but returns the top CardComponent of each
    /// neighbour. It wraps around the grid edges, so each axis behaves as index ± 1 modulo 3. Empty
    /// cells give null, and each lookup is logged.
    /// </summary>
    public CardComponent[] GetAdjancentCardComponentsGridLoop()
    {
        CardComponent[] adjancentCards = new CardComponent[4];
        int x = xGrid;
        int y = yGrid;

        // A coordinate outside 0..2 matches no case, and its two slots stay null.
        switch (y)
        {
            case 0:
                if (GridManager.CardInstances[x, y + 1].Any())
                {
                    adjancentCards[0] = GridManager.CardInstances[x, y + 1].Peek();
                    Debug.Log("Top: " + adjancentCards[0]);
                }
                else
                {
                    adjancentCards[0] = null;
                    Debug.Log("Top: Null");
                }
                // On row 0 the cell below wraps to row 2 (y + 2).
                if (GridManager.CardInstances[x, y + 2].Any())
                {
                    adjancentCards[1] = GridManager.CardInstances[x, y + 2].Peek();
                    Debug.Log("Down: " + adjancentCards[1]);
                }
                else
                {
                    adjancentCards[1] = null;
                    Debug.Log("Top: Null");
                }
                break;
            case 1:
                if (GridManager.CardInstances[x, y + 1].Any())
                {
                    adjancentCards[0] = GridManager.CardInstances[x, y + 1].Peek();
                    Debug.Log("Top: " + adjancentCards[0]);
                }
                else
                {
                    adjancentCards[0] = null;
                    Debug.Log("Top: Null");
                }
                if (GridManager.CardInstances[x, y - 1].Any())
                {
                    adjancentCards[1] = GridManager.CardInstances[x, y - 1].Peek();
                    Debug.Log("Down: " + adjancentCards[1]);
                }
                else
                {
                    adjancentCards[1] = null;
                    Debug.Log("Top: Null");
                }
                break;
            case 2:     
                // On row 2 the cell above wraps to row 0 (y - 2).
                if (GridManager.CardInstances[x, y - 2].Any())
                {
                    adjancentCards[0] = GridManager.CardInstances[x, y - 2].Peek();
                    Debug.Log("Top: " + adjancentCards[0]);
                }
                else
                {
                    adjancentCards[0] = null;
                    Debug.Log("Top: Null");
                }
                if (GridManager.CardInstances[x, y - 1].Any())
                {
                    adjancentCards[1] = GridManager.CardInstances[x, y - 1].Peek();
                    Debug.Log("Down: " + adjancentCards[1]);
                }
                else
                {
                    adjancentCards[1] = null;
                    Debug.Log("Top: Null");
                }
                break;
        }
        
        switch (x)
        {
            case 0:
                // On column 0 the left neighbour wraps to column 2.
                if (GridManager.CardInstances[x + 2, y].Any())
                {
                    adjancentCards[2] = GridManager.CardInstances[x + 2, y].Peek();
                    Debug.Log("Left: " + adjancentCards[2]);
                }
                else
                {
                    adjancentCards[2] = null;
                    Debug.Log("Left: Null");
                }
                if (GridManager.CardInstances[x + 1, y].Any())
                {
                    adjancentCards[3] = GridManager.CardInstances[x + 1, y].Peek();
                    Debug.Log("Right: " + adjancentCards[3]);
                }
                else
                {
                    adjancentCards[3] = null;
                    Debug.Log("Right: Null");
                }
                break;
            case 1:
                if (GridManager.CardInstances[x - 1, y].Any())
                {
                    adjancentCards[2] = GridManager.CardInstances[x - 1, y].Peek();
                    Debug.Log("Left: " + adjancentCards[2]);
                }
                else
                {
                    adjancentCards[2] = null;
                    Debug.Log("Left: Null");
                }
                if (GridManager.CardInstances[x + 1, y].Any())
                {
                    adjancentCards[3] = GridManager.CardInstances[x + 1, y].Peek();
                    Debug.Log("Right: " + adjancentCards[3]);
                }
                else
                {
                    adjancentCards[3] = null;
                    Debug.Log("Right: Null");
                }
                break;
            case 2:
                if (GridManager.CardInstances[x - 1, y].Any())
                {
                    adjancentCards[2] = GridManager.CardInstances[x - 1, y].Peek();
                    Debug.Log("Left: " + adjancentCards[2]);
                }
                else
                {
                    adjancentCards[2] = null;
                    Debug.Log("Left: Null");
                }

                // On column 2 the right neighbour wraps to column 0.
                if (GridManager.CardInstances[x - 2, y].Any())
                {
                    adjancentCards[3] = GridManager.CardInstances[x - 2, y].Peek();
                    Debug.Log("Right: " + adjancentCards[3]);
                }
                else
                {
                    adjancentCards[3] = null;
                    Debug.Log("Right: Null");
                }
                break;
        }

        return adjancentCards;
    }

    /// <summary>
    /// Face-up shows the score text, the heart and the definition's sprite. Face-down hides the
    /// score text and shows the shared CardBack.
    /// </summary>
    public void UpdateImage()
    {
        if (Visible == true)
        {
            this.CardReferences.CardScoreText.enabled = true;
            this.CardReferences.HeartImage.SetActive(true);
            this.CardReferences.CardFrontImage.sprite = CardDefinition.CardSprite;
        }
        else
        {
            this.CardReferences.CardScoreText.enabled = false;
            this.CardReferences.CardFrontImage.sprite = CardBack;
        }
    }

    public void MoveToDiscardPile()
    {
        Sequence flying = DOTween.Sequence();
        // Tweens to the discard pile's world position over 1 second and destroys this card's
        // GameObject when the tween completes.
        flying.Append(transform.DOMove(GridManager.DiscardPile.transform.position, 1f).OnComplete(() => Destroy(this.gameObject)));

        var myAudio = this.GetComponent<AudioSource>();
        // Picks a discard sound through AudioManager and plays it on this card's own AudioSource.
        AudioManager.PlayRandomSFX(AudioManager.DiscardCardSndList, AudioManager.DiscardCardSndPlayedList, myAudio);
    }

    public void FlipCard()
    {
        // Only starts the flip; Update performs the animation from the recorded start time.
        IsFlipping = true;
        _startAnimationTime = Time.time;

        FmodMusicManager.PlaySound(SoundName.FlipCard);

    }

    /// <summary>
    /// Each drop target type has a virtual hook. The base versions only pause the grid's indication
    /// arrow, and derived cards can override them.
    /// </summary>
    public virtual void PlayCard(CardComponent otherCard)
    {
        GridManager.IndicationArrow.PauseAnimation();
    }

    public virtual void PlayCard(ColumnComponent columnComp)
    {
        GridManager.IndicationArrow.PauseAnimation();
    }

    public virtual void PlayCard(RowComponent rowComp)
    {
        GridManager.IndicationArrow.PauseAnimation();
    }

    public virtual void PlayCard(ArrowComponent arrowComp)
    {
        GridManager.IndicationArrow.PauseAnimation();
    }

    public void PlayLastCard()
    {
        // Discarding is handed to GridManager.
        GridManager.DiscardCard(this);
    }

    /// <summary>
    /// Empty hook for derived cards to override.
    /// </summary>
    public virtual void CheckCardStackCount()
    {

    }
}
