using UnityEngine;
using UnityEngine.UI;

public class ColumnCardComponent : CardComponent
{


    public override void PlayCard(ColumnComponent columnComp)
    {
        base.PlayCard(columnComp);

        ColumnID RowID = ColumnID.None;

        if(columnComp.ColumnX == 0)
        {
            RowID = ColumnID.Left;
        }
        else if(columnComp.ColumnX == 1)
        {
            RowID = ColumnID.Middle;
        }
        else if(columnComp.ColumnX == 2)
        {
            RowID = ColumnID.Right;
        }

        GridManager.Column(this, RowID);
    }

}
