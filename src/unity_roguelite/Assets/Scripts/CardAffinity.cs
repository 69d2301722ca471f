/// <summary>
/// Four card affinities, with Green as the default value 0.
/// </summary>
public enum CardAffinity
{
    Green,
    Yellow,
    Red,
    Blue
}
