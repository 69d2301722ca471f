/// <summary>
/// The grid's three columns, left to right, plus None for no column.
/// </summary>
public enum ColumnID
{
    None,
    Left,
    Middle,
    Right
}
