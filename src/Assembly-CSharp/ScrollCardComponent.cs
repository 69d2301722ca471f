/// <summary>
/// Card that, after the base play logic, scrolls the played row on the grid.
/// </summary>
public class ScrollCardComponent : CardComponent
{
    public override void PlayCard(RowComponent rowComp)
    {
        base.PlayCard(rowComp);

        RowID rowID = RowID.None;

        if(rowComp.RowY == 0)
        {
            rowID = RowID.Down;
        }

        else if (rowComp.RowY == 1)
        {
            rowID = RowID.Middle;
        }

        else if (rowComp.RowY == 2)
        {
            rowID = RowID.Top;
        }


        // RowY 0, 1 and 2 map to Down, Middle and Top; any other value passes RowID.None.
        GridManager.Scroll(this, rowID);
    }
}
