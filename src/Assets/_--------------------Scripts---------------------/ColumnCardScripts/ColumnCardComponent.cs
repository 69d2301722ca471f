/*
 * Plays a column card: after the base play, it maps the target's ColumnX of 0, 1 or 2 to Left,
 * Middle or Right and passes that to GridManager.Column.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColumnCardComponent : CardComponent
{


    public override void PlayCard(ColumnComponent columnComp)
    {
        base.PlayCard(columnComp);

        // Any ColumnX outside 0–2 leaves this at None.
        ColumnID columnID = ColumnID.None;

        if(columnComp.ColumnX == 0)
        {
            columnID = ColumnID.Left;
        }
        else if(columnComp.ColumnX == 1)
        {
            columnID = ColumnID.Middle;
        }
        else if(columnComp.ColumnX == 2)
        {
            columnID = ColumnID.Right;
        }

        GridManager.Column(this, columnID);
    }

}
