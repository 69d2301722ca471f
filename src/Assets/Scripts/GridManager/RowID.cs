/// <summary>
/// The grid's three rows, bottom to top, plus None for no row.
/// </summary>
public enum RowID
{
    None,
    Down,
    Middle,
    Top
}
