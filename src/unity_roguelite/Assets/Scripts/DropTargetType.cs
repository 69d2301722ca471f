/// <summary>
/// Whether a drop lands on a card or an arrow; Card is the default.
/// </summary>
public enum DropTargetType
{
    Card,
    Arrow
}
