/// <summary>
/// Sound names; PlaySound turns each into an FMOD event path.
/// </summary>
public enum SoundName
{
    ButtonConfirm,
    ButtonCancel,
    FlipCard,
    Pop,
    Victory
}
