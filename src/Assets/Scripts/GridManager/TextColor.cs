/// <summary>
/// Six named text colours, with Green as the default value 0.
/// </summary>
public enum TextColor
{
    Green,
    Gray,
    Blue,
    Pink,
    Red,
    Yellow
}
