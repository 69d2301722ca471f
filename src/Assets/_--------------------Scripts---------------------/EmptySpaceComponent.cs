/*
 * Starts hidden, then shows this empty grid slot only while no card instances occupy its grid
 * cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class EmptySpaceComponent : CardComponent
{
    public GridManager GridManag;

    private void Awake()
    {
        Visible = false;
    }

    public override void CheckCardStackCount()
    {

        // Any() checks the card collection stored at this slot's grid coordinates.
        if (GridManag.CardInstances[xGrid, yGrid].Any())
        {
            Visible = false;
        }
        else
        {
            Visible = true;
        }
    }
}
