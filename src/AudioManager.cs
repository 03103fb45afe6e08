/*
 * Holds the game's two audio sources and can be reached through Instance once Awake has run. Music
 * and sound are muted separately by toggling, and one-shot clips play on the sound source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public AudioSource MusicSource;
    public AudioSource SoundSource;

    public static AudioManager Instance { get; private set; }

    private void Awake() {
        Instance = this;
    }

    public void ToggleMusic() {
        MusicSource.mute = !MusicSource.mute;
    }

    public void ToggleSound() {
        SoundSource.mute = !SoundSource.mute;
    }

    /// <summary>
    /// Plays the clip once on the sound source.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume, float pitch) {
        // The pitch stays on the shared source for every later sound.
        SoundSource.pitch = pitch;
        SoundSource.PlayOneShot(clip, volume);
    }
}
