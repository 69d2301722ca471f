/*
 * Loads sound effects and music from Resources into static fields so any code can reach them, and
 * offers mixer volume setters and two playback helpers. Awake fills four static pools with three
 * variants each and keeps the object alive across scene loads. PlayRandomSFX treats a pool as a
 * bag: it plays one clip and moves it to a played list, refilling the pool from that list once it
 * is empty, so each variant plays once per cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static List<AudioClip> FlipCardSndList = new List<AudioClip>();
    public static List<AudioClip> FlipCardSndPlayedList = new List<AudioClip>();
    public AudioMixer MasterMixer;

    public static List<AudioClip> DiscardCardSndList = new List<AudioClip>();
    public static List<AudioClip> DiscardCardSndPlayedList = new List<AudioClip>();

    public static List<AudioClip> HeartPopSndList = new List<AudioClip>();
    public static List<AudioClip> HeartPopSndPlayedList = new List<AudioClip>();

    public static List<AudioClip> TotalHeartSndList = new List<AudioClip>();
    public static List<AudioClip> TotalHeartSndPlayedList = new List<AudioClip>();

    public AudioSettings[] AudioSettings;
    public static AudioClip FlipCardSnd01;
    public static AudioClip FlipCardSnd02;
    public static AudioClip FlipCardSnd03;
    public static AudioClip DiscardCardSnd01;
    public static AudioClip DiscardCardSnd02;
    public static AudioClip DiscardCardSnd03;
    public static AudioClip HeartPopSnd01;
    public static AudioClip HeartPopSnd02;
    public static AudioClip HeartPopSnd03;
    public static AudioClip TotalHeartSnd01;
    public static AudioClip TotalHeartSnd02;
    public static AudioClip TotalHeartSnd03;
    public static AudioClip ButtonConfirmSnd01;
    public static AudioClip ButtonCancelSnd01;
    public static AudioClip BackgroundMusic;

    /// <summary>
    /// The lists are static and are not cleared here, so every Awake that runs appends another
    /// three entries to each pool.
    /// </summary>
    private void Awake()
    {
        HeartPopSnd01 = Resources.Load<AudioClip>("SFX/HeartPopSnd01");
        HeartPopSnd02 = Resources.Load<AudioClip>("SFX/HeartPopSnd02");
        HeartPopSnd03 = Resources.Load<AudioClip>("SFX/HeartPopSnd03");
        HeartPopSndList.Add(HeartPopSnd01);
        HeartPopSndList.Add(HeartPopSnd02);
        HeartPopSndList.Add(HeartPopSnd03);

        TotalHeartSnd01 = Resources.Load<AudioClip>("SFX/TotalHeartSnd01");
        TotalHeartSnd02 = Resources.Load<AudioClip>("SFX/TotalHeartSnd02");
        TotalHeartSnd03 = Resources.Load<AudioClip>("SFX/TotalHeartSnd03");
        TotalHeartSndList.Add(TotalHeartSnd01);
        TotalHeartSndList.Add(TotalHeartSnd02);
        TotalHeartSndList.Add(TotalHeartSnd03);

        FlipCardSnd01 = Resources.Load<AudioClip>("SFX/FlipCardSnd01");
        FlipCardSnd02 = Resources.Load<AudioClip>("SFX/FlipCardSnd02");
        FlipCardSnd03 = Resources.Load<AudioClip>("SFX/FlipCardSnd03");
        FlipCardSndList.Add(FlipCardSnd01);
        FlipCardSndList.Add(FlipCardSnd02);
        FlipCardSndList.Add(FlipCardSnd03);

        DiscardCardSnd01 = Resources.Load<AudioClip>("SFX/DiscardCardSnd01");
        DiscardCardSnd02 = Resources.Load<AudioClip>("SFX/DiscardCardSnd02");
        DiscardCardSnd03 = Resources.Load<AudioClip>("SFX/DiscardCardSnd03");
        DiscardCardSndList.Add(DiscardCardSnd01);
        DiscardCardSndList.Add(DiscardCardSnd02);
        DiscardCardSndList.Add(DiscardCardSnd03);

        ButtonConfirmSnd01 = Resources.Load<AudioClip>("SFX/ButtonConfirmSnd01");
        ButtonCancelSnd01 = Resources.Load<AudioClip>("SFX/ButtonCancelSnd01");

        BackgroundMusic = Resources.Load<AudioClip>("Musics/BackgroundMusic");

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The value goes straight to the mixer's exposed parameter; SetFloat returns false when that
    /// name is not exposed, and the result is not checked.
    /// </summary>
    public void SetSFXVolume(float sfxLvl)
    {
        MasterMixer.SetFloat("SFXVol", sfxLvl);
    } 
    public void SetMusicVolume(float musicLvl)
    {
        MasterMixer.SetFloat("MusicVol", musicLvl);
    }

    public static void PlayRandomSFX(List<AudioClip> availableAudio, List<AudioClip> playedAudio, AudioSource audioData, int soundLevel = 100)
    {
        // A non-empty pool is reshuffled on each call so the next pick is random among the clips
        // not yet played this cycle.
        if (availableAudio.Count > 0)
        {
            GridManager.Shuffle(availableAudio);
        }
        else
        {
            // The refill call does not shuffle, so after clips A, B, C were played in that order
            // it plays A first again; if both lists are empty, availableAudio[0] throws.
            availableAudio.AddRange(playedAudio);
            playedAudio.Clear();
        }

        audioData.clip = availableAudio[0];
        audioData.Play();

        // Moving the clip to playedAudio keeps it out of the draw until the pool runs dry.
        playedAudio.Add(availableAudio[0]);
        availableAudio.RemoveAt(0);

    }

    /// <summary>
    /// Assigning a new clip and calling Play restarts the source, cutting off whatever it was
    /// playing.
    /// </summary>
    public static void PlaySFX(AudioSource audioData, AudioClip audioClip)
    {
        audioData.clip = audioClip;
        audioData.Play();
    }
}
