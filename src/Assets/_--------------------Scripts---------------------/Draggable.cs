/*
 * Turns a press, drag and release on a card into a play on the 3×3 grid. An accepted press stores
 * the card in SelectedCardComp, attaches the CardSelector to it and lays out target markers for
 * its type: one marker over each other cell for Swap, two row markers for Scroll and Row, and two
 * column markers for Column. Each drag event repeats that layout and moves the ActionPointer to
 * the pointer position. On release a 2D raycast at the ActionPointer finds the marker under it; a
 * hit plays the card on that marker's card, row or column, and a miss undoes the press visuals.
 * Markers are hidden by moving them onto the discard pile.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject DebugObject;
    public Text DebugText;

    /// <summary>
    /// Card taken by the last accepted press; OnDrag and OnPointerUp do nothing while it is null,
    /// and OnPointerUp sets it back to null.
    /// </summary>
    public CardComponent SelectedCardComp;

    public List<ArrowComponent> ArrowComponents;
    public List<ArrowComponent> RotationArrowComponents;
    /// <summary>
    /// Overwritten in Start with the component on the object tagged GridManager, so a value set in
    /// the inspector does not last.
    /// </summary>
    public GridManager GridManager;

    public ActionPointer ActionPointer;
    public CardSelector CardSelector;

    /// <summary>
    /// Every tagged object must exist when Start runs: FindGameObjectWithTag returns null when no
    /// object has the tag, and the GetComponent call on it then throws.
    /// </summary>
    private void Start()
    {
        GameObject gridManagerObject = GameObject.FindGameObjectWithTag("GridManager");
        GridManager = gridManagerObject.GetComponent<GridManager>();

        GameObject actionPointerObject = GameObject.FindGameObjectWithTag("ActionPointer");
        ActionPointer = actionPointerObject.GetComponent<ActionPointer>();

        GameObject cardSelectorObject = GameObject.FindGameObjectWithTag("CardSelector");
        CardSelector = cardSelectorObject.GetComponent<CardSelector>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The press is accepted only when the card on this GameObject is visible and draggable,
        // the grid allows a play, the text box is hidden and the game is not paused; OnDrag and
        // OnPointerUp repeat these five checks.
        if (this.GetComponent<CardComponent>().Visible && this.GetComponent<CardComponent>().IsDraggable && GridManager.CanPlayCard && !GridManager.TextBox.Visible && !GridManager.PauseMenu.GetComponent<MainPauseMenu>().IsGamePaused)
        {


        // Draggable reads the CardComponent from its own GameObject, so it must sit on the card
        // itself.
        SelectedCardComp = this.GetComponent<CardComponent>();

            // Moving the pointer and selector to the end of their sibling lists draws them over
            // the other UI under the same parent.
            ActionPointer.gameObject.transform.SetAsLastSibling();
            CardSelector.gameObject.transform.SetAsLastSibling();
            CardSelector.gameObject.transform.SetParent(SelectedCardComp.transform);
            CardSelector.gameObject.transform.position = SelectedCardComp.transform.position;
            // SetParent keeps the selector's world transform by rewriting its localScale, so the
            // scale is put back to 1 here to take on the card's scale.
            CardSelector.gameObject.transform.localScale = new Vector3(1f,1f,1f);
            CardSelector.ActiveParticles(true);
            // The hint arrow stays paused while a card is held; each miss branch in OnPointerUp
            // resumes it.
            GridManager.IndicationArrow.PauseAnimation();
            OverlayTutorial.OverlayDisabled();

            //Change card action Pos/Scale
            if (SelectedCardComp.CardDefinition.Type == CardType.Swap)
            {

                // Swap shows one marker over each of the eight other cells, and each marker
                // records the card it would swap with.
                UpdateCardAction(true);

                ActionPointer.transform.position = eventData.position;

                ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
            }

            if (SelectedCardComp.CardDefinition.Type == CardType.Scroll)
            {

                // Scroll uses the same two row markers as Row, and its drop is also resolved
                // against RowComponent.
                UpdateRowAction(true);

                ActionPointer.transform.position = eventData.position;
                ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
            }

            if(SelectedCardComp.CardDefinition.Type == CardType.Column)
            {
                // Column shows two markers over the columns that the held card is not in.
                UpdateColumnAction(true);

                ActionPointer.transform.position = eventData.position;
                ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
            }

            if (SelectedCardComp.CardDefinition.Type == CardType.Row)
            {
                UpdateRowAction(true);

                ActionPointer.transform.position = eventData.position;
                ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// Runs on each drag event while a card is selected; it repeats the press layout and keeps the
    /// ActionPointer under the pointer, which is where the raycast in OnPointerUp starts.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // A drag that began without an accepted press leaves SelectedCardComp null and is ignored.
        if (SelectedCardComp != null)
        {
            // If any check now fails, for example because the game was paused mid-drag, the
            // markers and pointer stay where the last accepted event left them.
            if (SelectedCardComp.Visible && SelectedCardComp.IsDraggable && GridManager.CanPlayCard && !GridManager.TextBox.Visible && !GridManager.PauseMenu.GetComponent<MainPauseMenu>().IsGamePaused)
            {

                ActionPointer.gameObject.transform.SetAsLastSibling();
                GridManager.IndicationArrow.PauseAnimation();
                CardSelector.gameObject.transform.SetAsLastSibling();
                CardSelector.gameObject.transform.SetParent(SelectedCardComp.transform);
                CardSelector.gameObject.transform.position = SelectedCardComp.transform.position;
                CardSelector.ActiveParticles(true);
                //Change card action Pos/Scale
                if (SelectedCardComp.CardDefinition.Type == CardType.Swap)
                {
                    UpdateCardAction(true);

                    ActionPointer.transform.position = eventData.position;

                    ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
                }

                if (SelectedCardComp.CardDefinition.Type == CardType.Scroll)
                {

                    UpdateRowAction(true);

                    ActionPointer.transform.position = eventData.position;
                    ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
                }

                if (SelectedCardComp.CardDefinition.Type == CardType.Column)
                {
                    UpdateColumnAction(true);

                    ActionPointer.transform.position = eventData.position;
                    ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
                }

                if (SelectedCardComp.CardDefinition.Type == CardType.Row)
                {
                    UpdateRowAction(true);

                    ActionPointer.transform.position = eventData.position;
                    ActionPointer.GetComponentInChildren<ParticleSystem>().Play();
                }

            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (SelectedCardComp != null)
        {
            // When these checks no longer hold, the whole block is skipped, the hiding of markers
            // included; the selection is still cleared below.
            if (SelectedCardComp.Visible && SelectedCardComp.IsDraggable && GridManager.CanPlayCard && !GridManager.TextBox.Visible && !GridManager.PauseMenu.GetComponent<MainPauseMenu>().IsGamePaused)
            {
                if(SelectedCardComp.CardDefinition.Type == CardType.Swap)
                {
                    
                     // Casts from the ActionPointer's x/y along its forward vector for up to 10
                     // units and gathers every collider hit, not only the first.
                     RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(ActionPointer.transform.position.x, ActionPointer.transform.position.y), ActionPointer.transform.forward, 10f);

                     // Skips the held card and the pointer's own collider, keeps only objects
                     // carrying a CardActionComponent, and takes the first such hit in the order
                     // RaycastAll returns; null means no marker was under the pointer.
                     CardActionComponent hitFrom = hits
                     .Where(x => x.collider.gameObject != SelectedCardComp.gameObject && x.collider.gameObject != ActionPointer.gameObject && x.collider.GetComponent<CardActionComponent>() != null)
                     .Select(x => x.collider.GetComponent<CardActionComponent>())
                     .FirstOrDefault();

                    if (hitFrom != null)
                    {
                        // Clearing CanPlayCard before PlayCard makes every guard in this class
                        // fail, so no card can be pressed, dragged or dropped while it stays
                        // false.
                        GridManager.CanPlayCard = false;
                        // currentCard was set by UpdateCardAction when the markers were laid out,
                        // so the target is either the card on that cell or the empty placeholder's
                        // card.
                        SelectedCardComp.PlayCard(hitFrom.currentCard);
                    }
                    else
                    {
                        // A miss turns off the selector's particles and restarts the hint arrow;
                        // the selector itself stays parented to the card.
                        CardSelector.ActiveParticles(false);
                        // Logs the array object, not the individual hits.
                        Debug.Log(hits);
                        GridManager.IndicationArrow.ResumeAnimation();
                    }

                  ActionPointer.GetComponentInChildren<ParticleSystem>().Stop();

                  // Hiding runs on hit and miss alike; the markers are parked on the discard pile
                  // rather than deactivated.
                  UpdateCardAction(false);

                }

                if (SelectedCardComp.CardDefinition.Type == CardType.Scroll)
                {

                    // Row markers are recognised by their RowComponent, but the value taken is
                    // their DropTargetComponent, so if the first matching marker has none, the
                    // result is null and the drop counts as a miss.
                    DropTargetComponent hitFrom = Physics2D.RaycastAll(new Vector2(ActionPointer.transform.position.x, ActionPointer.transform.position.y), ActionPointer.transform.forward, 10f)
                    .Where(x => x.collider.gameObject != SelectedCardComp.gameObject && x.collider.gameObject != ActionPointer.gameObject && x.collider.GetComponent<RowComponent>() != null)
                    .Select(x => x.collider.GetComponent<DropTargetComponent>())
                    .FirstOrDefault();
                    
                    if (hitFrom != null)
                    {
                        GridManager.CanPlayCard = false;
                        // PlayCard receives the RowComponent, whose RowY was set by
                        // UpdateRowAction to the row this marker stands for.
                        SelectedCardComp.PlayCard(hitFrom.GetComponent<RowComponent>());
                    }
                    else
                    {
                        CardSelector.ActiveParticles(false);
                        GridManager.IndicationArrow.ResumeAnimation();
                    }

                    ActionPointer.GetComponentInChildren<ParticleSystem>().Stop();

                    UpdateRowAction(false);
                }

                if(SelectedCardComp.CardDefinition.Type == CardType.Column)
                {
                    // Same filtering as for rows, with ColumnComponent as the marker test; a
                    // marker also needs a DropTargetComponent to count as a hit.
                    DropTargetComponent hitFrom = Physics2D.RaycastAll(new Vector2(ActionPointer.transform.position.x, ActionPointer.transform.position.y), ActionPointer.transform.forward, 10f)
                    .Where(x => x.collider.gameObject != SelectedCardComp.gameObject && x.collider.gameObject != ActionPointer.gameObject && x.collider.GetComponent<ColumnComponent>() != null)
                    .Select(x => x.collider.GetComponent<DropTargetComponent>())
                    .FirstOrDefault();

                    if (hitFrom != null)
                    {
                        GridManager.CanPlayCard = false;
                        // ColumnX was set by UpdateColumnAction; ColumnCardComponent.PlayCard
                        // turns 0, 1 and 2 into Left, Middle and Right.
                        SelectedCardComp.PlayCard(hitFrom.GetComponent<ColumnComponent>());
                    }
                    else
                    {
                        CardSelector.ActiveParticles(false);
                        GridManager.IndicationArrow.ResumeAnimation();
                    }

                    ActionPointer.GetComponentInChildren<ParticleSystem>().Stop();

                    UpdateColumnAction(false);
                }

                if(SelectedCardComp.CardDefinition.Type == CardType.Row)
                {
                    // Same resolution as Scroll, except that the hit array is kept so that a miss
                    // can be logged.
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(ActionPointer.transform.position.x, ActionPointer.transform.position.y), ActionPointer.transform.forward, 10f);

                    DropTargetComponent hitFrom = hits
                    .Where(x => x.collider.gameObject != SelectedCardComp.gameObject && x.collider.gameObject != ActionPointer.gameObject && x.collider.GetComponent<RowComponent>() != null)
                    .Select(x => x.collider.GetComponent<DropTargetComponent>())
                    .FirstOrDefault();

                    if (hitFrom != null)
                    {
                        GridManager.CanPlayCard = false;
                        SelectedCardComp.PlayCard(hitFrom.GetComponent<RowComponent>());
                    }
                    else
                    {
                        CardSelector.ActiveParticles(false);
                        Debug.Log(hits);
                        GridManager.IndicationArrow.ResumeAnimation();
                    }

                    ActionPointer.GetComponentInChildren<ParticleSystem>().Stop();

                    UpdateRowAction(false);
                }

                
            }

            // Cleared whenever a selection existed, even when the guard failed, so the next play
            // needs a new accepted press.
            SelectedCardComp = null;

        }
    }

    /// <summary>
    /// With visibility true, sets the target card of each Swap marker in GridManager.CardActions
    /// and places it over its cell; with false, moves all of them away. CardActions must hold at
    /// least nine entries, indexed like the grid cells.
    /// </summary>
    public void UpdateCardAction(bool visibility)
    {
        // The marker sits 4 units above its cell, scaled by the canvas scaleFactor: a scaleFactor
        // of 1.5 gives 6.
        float cardActionYOffSet = 4 * SelectedCardComp.GridManager.Canvas.scaleFactor;

        // Index of the held card's cell, equal to yGrid * 3 + xGrid; for example yGrid 1 and xGrid
        // 2 give 5. If either coordinate is outside 0–2, the index stays 0, so cell 0 is the one
        // left without a marker.
        int cardToActivate = 0;

        // Placeholder of the cell being handled; the marker copies its position.
        GameObject cardActionPlaced = null;

        if (visibility == true)
        {

            //Find Selected card Grid Position
            if (SelectedCardComp.yGrid == 0 && SelectedCardComp.xGrid == 0)
            {
                cardToActivate = 0;
            }
            else if (SelectedCardComp.yGrid == 0 && SelectedCardComp.xGrid == 1)
            {
                cardToActivate = 1;
            }
            else if (SelectedCardComp.yGrid == 0 && SelectedCardComp.xGrid == 2)
            {
                cardToActivate = 2;
            }
            else if (SelectedCardComp.yGrid == 1 && SelectedCardComp.xGrid == 0)
            {
                cardToActivate = 3;
            }
            else if (SelectedCardComp.yGrid == 1 && SelectedCardComp.xGrid == 1)
            {
                cardToActivate = 4;
            }
            else if (SelectedCardComp.yGrid == 1 && SelectedCardComp.xGrid == 2)
            {
                cardToActivate = 5;
            }
            else if (SelectedCardComp.yGrid == 2 && SelectedCardComp.xGrid == 0)
            {
                cardToActivate = 6;
            }
            else if (SelectedCardComp.yGrid == 2 && SelectedCardComp.xGrid == 1)
            {
                cardToActivate = 7;
            }
            else if (SelectedCardComp.yGrid == 2 && SelectedCardComp.xGrid == 2)
            {
                cardToActivate = 8;
            }

            // Visits all nine cells and skips only the held card's own cell, so eight markers are
            // shown.
            for (int i = 0; i < 9; i++)
            {
                if (i != cardToActivate)
                {
                    // Case i reads CardInstances[i % 3, i / 3] and that cell's placeholder. Row 0
                    // uses the Down placeholders and row 2 the Top ones; for example, case 5 reads
                    // CardInstances[2, 1] and RightEmpty.
                    switch (i)
                    {
                        case 0:
                            cardActionPlaced = GridManager.DownLeftEmpty;

                            // When the cell holds cards, the marker targets the one Peek returns;
                            // an empty cell falls back to the CardComponent on the placeholder or
                            // its nearest parent that has one.
                            if(GridManager.CardInstances[0, 0].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[0, 0].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.DownLeftEmpty.GetComponentInParent<CardComponent>();
                            }          
                        break;

                        case 1:
                            cardActionPlaced = GridManager.DownEmpty;

                            if (GridManager.CardInstances[1, 0].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[1, 0].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.DownEmpty.GetComponentInParent<CardComponent>();
                            }
                        break;

                        case 2:
                            cardActionPlaced = GridManager.DownRightEmpty;

                            if (GridManager.CardInstances[2, 0].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[2, 0].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.DownRightEmpty.GetComponentInParent<CardComponent>();
                            }
                            break;

                        case 3:
                            cardActionPlaced = GridManager.LeftEmpty;

                            if (GridManager.CardInstances[0, 1].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[0, 1].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.LeftEmpty.GetComponentInParent<CardComponent>();
                            }
                            break;

                        case 4:
                            cardActionPlaced = GridManager.MiddleEmpty;

                            if (GridManager.CardInstances[1, 1].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[1, 1].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.MiddleEmpty.GetComponentInParent<CardComponent>();
                            }
                            break;

                        case 5:
                            cardActionPlaced = GridManager.RightEmpty;

                            if (GridManager.CardInstances[2, 1].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[2, 1].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.RightEmpty.GetComponentInParent<CardComponent>();
                            }
                            break;

                        case 6:
                            cardActionPlaced = GridManager.TopLeftEmpty;

                            if (GridManager.CardInstances[0, 2].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[0, 2].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.TopLeftEmpty.GetComponentInParent<CardComponent>();
                            }
                            break;

                        case 7:
                            cardActionPlaced = GridManager.TopEmpty;

                            if (GridManager.CardInstances[1, 2].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[1, 2].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.TopEmpty.GetComponentInParent<CardComponent>();
                            }

                            break;

                        case 8:
                            cardActionPlaced = GridManager.TopRightEmpty;

                            if (GridManager.CardInstances[2, 2].Any())
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.CardInstances[2, 2].Peek();
                            }
                            else
                            {
                                GridManager.CardActions[i].GetComponent<CardActionComponent>().currentCard = GridManager.TopRightEmpty.GetComponentInParent<CardComponent>();
                            }  
                            break;
                    }

                    // The marker is drawn after the cards, and the pointer is moved last so it
                    // stays above every marker.
                    GridManager.CardActions[i].transform.SetAsLastSibling();
                    // Keeps the placeholder's x and lifts y by the scaled offset.
                    GridManager.CardActions[i].transform.position = new Vector2(cardActionPlaced.transform.position.x, cardActionPlaced.transform.position.y + cardActionYOffSet);

                    ActionPointer.transform.SetAsLastSibling();
                }
            }

            
        }

        else
        {
            // Hiding does not skip the held card's index: all nine markers move to the discard
            // pile position.
            for (int i = 0; i < 9; i++)
            {
                GridManager.CardActions[i].transform.position = SelectedCardComp.GridManager.DiscardPile.transform.position;
            }
        }
    }

    /// <summary>
    /// Uses the two rows that the held card is not in and writes them into the RowY of the two row
    /// markers. With visibility true, it places the markers above the middle-column placeholders of
    /// those rows; with false, it parks both on the discard pile.
    /// </summary>
    public void UpdateRowAction(bool visibility)
    {
        float cardActionYOffSet = 4 * SelectedCardComp.GridManager.Canvas.scaleFactor;

        int cardPosYFirst = 0;
        int cardPosYSecond = 0;

        GameObject rowActionFirst = SelectedCardComp.GridManager.ScrollActionFirst;
        GameObject rowActionSecond = SelectedCardComp.GridManager.ScrollActionSecond;


        GameObject cardActionPlacedFirst = null;
        GameObject cardActionPlacedSecond = null;


        // yGrid 0 gives rows 1 and 2, placed over MiddleEmpty and TopEmpty; yGrid 1 gives rows 0
        // and 2 over DownEmpty and TopEmpty; yGrid 2 gives rows 0 and 1. For a yGrid outside 0–2,
        // both placeholders stay null and the visible branch cannot place the markers.
        if(SelectedCardComp.yGrid == 0)
        {
            cardPosYFirst = 1;
            cardActionPlacedFirst = SelectedCardComp.GridManager.MiddleEmpty;

            cardPosYSecond= 2;
            cardActionPlacedSecond = SelectedCardComp.GridManager.TopEmpty;
        }

        if (SelectedCardComp.yGrid == 1)
        {
            cardPosYFirst = 0;
            cardActionPlacedFirst = SelectedCardComp.GridManager.DownEmpty;

            cardPosYSecond = 2;
            cardActionPlacedSecond = SelectedCardComp.GridManager.TopEmpty;
        }

        if (SelectedCardComp.yGrid == 2)
        {
            cardPosYFirst = 0;
            cardActionPlacedFirst = SelectedCardComp.GridManager.DownEmpty;

            cardPosYSecond = 1;
            cardActionPlacedSecond = SelectedCardComp.GridManager.MiddleEmpty;
        }

        // RowY is written on every call, hiding included, and is the value PlayCard reads after a
        // drop.
        rowActionFirst.GetComponent<RowComponent>().RowY = cardPosYFirst;
        rowActionSecond.GetComponent<RowComponent>().RowY = cardPosYSecond;

        if (visibility == true)
        {
            // Drawn last among their siblings so the markers appear over the grid cards.
            rowActionFirst.transform.SetAsLastSibling();
            rowActionSecond.transform.SetAsLastSibling();

            rowActionFirst.transform.position = new Vector2(cardActionPlacedFirst.transform.position.x, cardActionPlacedFirst.transform.position.y + cardActionYOffSet);
            rowActionSecond.transform.position = new Vector2(cardActionPlacedSecond.transform.position.x, cardActionPlacedSecond.transform.position.y + cardActionYOffSet);


            // The pointer is moved after the markers so it is drawn above them.
            ActionPointer.transform.SetAsLastSibling();
        }
        else
        {
            // Both markers share the discard pile position while hidden.
            rowActionFirst.transform.position = SelectedCardComp.GridManager.DiscardPile.transform.position;
            rowActionSecond.transform.position = SelectedCardComp.GridManager.DiscardPile.transform.position;
        }
    }

    /// <summary>
    /// The column mirror of UpdateRowAction: it uses the two columns that the held card is not in
    /// and places the markers above the middle-row placeholders LeftEmpty, MiddleEmpty and
    /// RightEmpty.
    /// </summary>
    public void UpdateColumnAction(bool visibility)
    {
        float cardActionYOffSet = 4 * SelectedCardComp.GridManager.Canvas.scaleFactor;

        int cardPosXFirst = 0;
        int cardPosXSecond = 0;

        GameObject columnActionFirst = SelectedCardComp.GridManager.ColumnActionFirst;
        GameObject columnActionSecond = SelectedCardComp.GridManager.ColumnActionSecond;


        GameObject cardActionPlacedFirst = null;
        GameObject cardActionPlacedSecond = null;


        // xGrid 0 gives columns 1 and 2 over MiddleEmpty and RightEmpty; xGrid 2 gives columns 0
        // and 1 over LeftEmpty and MiddleEmpty. An xGrid outside 0–2 leaves both placeholders
        // null.
        if (SelectedCardComp.xGrid == 0)
        {
            cardPosXFirst = 1;
            cardActionPlacedFirst = SelectedCardComp.GridManager.MiddleEmpty;

            cardPosXSecond = 2;
            cardActionPlacedSecond = SelectedCardComp.GridManager.RightEmpty;
        }

        if (SelectedCardComp.xGrid == 1)
        {
            cardPosXFirst = 0;
            cardActionPlacedFirst = SelectedCardComp.GridManager.LeftEmpty;

            cardPosXSecond = 2;
            cardActionPlacedSecond = SelectedCardComp.GridManager.RightEmpty;
        }

        if (SelectedCardComp.xGrid == 2)
        {
            cardPosXFirst = 0;
            cardActionPlacedFirst = SelectedCardComp.GridManager.LeftEmpty;

            cardPosXSecond = 1;
            cardActionPlacedSecond = SelectedCardComp.GridManager.MiddleEmpty;
        }

        // ColumnX is written on every call and becomes the ColumnID in
        // ColumnCardComponent.PlayCard after a drop.
        columnActionFirst.GetComponent<ColumnComponent>().ColumnX = cardPosXFirst;
        columnActionSecond.GetComponent<ColumnComponent>().ColumnX = cardPosXSecond;

        if (visibility == true)
        {
            columnActionFirst.transform.SetAsLastSibling();
            columnActionSecond.transform.SetAsLastSibling();

            // Same scaled vertical offset as the row and swap markers.
            columnActionFirst.transform.position = new Vector2(cardActionPlacedFirst.transform.position.x, cardActionPlacedFirst.transform.position.y + cardActionYOffSet);
            columnActionSecond.transform.position = new Vector2(cardActionPlacedSecond.transform.position.x, cardActionPlacedSecond.transform.position.y + cardActionYOffSet);


            // The pointer is moved last so it stays on top of the column markers.
            ActionPointer.transform.SetAsLastSibling();
        }
        else
        {
            // Parking both markers on the discard pile hides them without deactivating them.
            columnActionFirst.transform.position = SelectedCardComp.GridManager.DiscardPile.transform.position;
            columnActionSecond.transform.position = SelectedCardComp.GridManager.DiscardPile.transform.position;
        }
    }
}
