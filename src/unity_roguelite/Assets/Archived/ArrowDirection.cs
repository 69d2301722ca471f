public enum ArrowDirection
{
    Up,
    Down,
    Left,
    Right
}
