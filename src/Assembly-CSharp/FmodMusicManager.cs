/*
 * Looks up the SFX and Music VCAs and starts the background music event when the game loads.
 * PlaySound fires a one-shot event whose path is "event:/" plus the SoundName, for example
 * event:/Pop.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public static class FmodMusicManager
{
    public static VCA SFXVCA;
    public static VCA MusicVCA;

    [RuntimeInitializeOnLoadMethod]
    private static void StartMusic()
    {
        SFXVCA = RuntimeManager.GetVCA("vca:/SFX");
        MusicVCA = RuntimeManager.GetVCA("vca:/Music");

        EventInstance backgroundMusic = RuntimeManager.CreateInstance("event:/BackgroundMusic");
        backgroundMusic.start();
    }

    public static void PlaySound(SoundName sound)
    {
        RuntimeManager.PlayOneShot("event:/" + sound);
    }
}
