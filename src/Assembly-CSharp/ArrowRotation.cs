/// <summary>
/// The four ways an arrow can be turned: none, left, right or flipped.
/// </summary>
public enum ArrowRotation
{
    None,
    Left,
    Right,
    Flip
}
