/// <summary>
/// Two global switches for sound and music, both on at start.
/// </summary>
public static class GameContext
{
    public static bool SoundEnabled = true;
    public static bool MusicEnabled = true;
}
