/// <summary>
/// Card kinds, with None as the default for no type.
/// </summary>
public enum CardType
{
    None,
    Swap,
    Scroll,
    Column,
    Row
}
