/*
 * Plays the game's music and sound. AudioSource buses are picked by AudioBus value, a playlist
 * cycles through the race clips, and sound groups play one-shot on the UI bus. LoadRaceMusic must
 * run before NextTrack, as the playlist starts empty.
 */
using UnityEngine;

/// <summary>
/// The game's music and sound: buses that can be muted, the race playlist, and groups of sound
/// effects.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum AudioBus
    {
        UI,
        RaceFX
    }

    public enum SoundGroup
    {
        fx_coin_collect
    }

    public AudioSource music;
    public AudioSource[] buses;
    public AudioClip[] raceMusic;
    public AudioClip[] soundGroups;

    private AudioClip[] playlist = new AudioClip[0];
    private int track = -1;

    public static AudioManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void MuteBus(AudioBus bus, bool mute)
    {
        this.buses[(int)bus].mute = mute;
    }

    public void MuteMusic(bool mute)
    {
        this.music.mute = mute;
    }

    public void LoadRaceMusic()
    {
        this.playlist = this.raceMusic;
        // The value -1 makes the next NextTrack call play clip 0.
        this.track = -1;
    }

    public void NextTrack()
    {
        if (this.playlist.Length > 0)
        {
            // Wraps round: with two clips, track goes 0, 1, 0, 1.
            this.track = (this.track + 1) % this.playlist.Length;
            this.music.clip = this.playlist[this.track];
            this.music.Play();
        }
    }

    public void PlaySoundGroup(SoundGroup group)
    {
        this.buses[(int)AudioBus.UI].PlayOneShot(this.soundGroups[(int)group]);
    }
}
