/*
 * Serializable settings for one sound; SoundManager binds each one to its own AudioSource through
 * SetSource, which must run before Play, Stop or PlayMusic.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound {
    public string name;

    public AudioClip clip;

    [Range(0f, 3f)]
    public float volume = 0.5f;
    [Range(0.5f, 1.5f)]
    public float pitch = 1f;

    [Range(0f, 0.5f)]
    public float volumeFluctuation;
    [Range(0f, 0.2f)]
    public float pitchFluctuation;

    private AudioSource source;

    public void SetSource(AudioSource src) {
        source = src;
        source.clip = clip;
    }

    public void Play() {
        // With volume 0.5 and fluctuation 0.1, each shot gets a volume from 0.4 to 0.6; pitch is
        // jittered the same way.
        source.volume = volume + UnityEngine.Random.Range(-volumeFluctuation, volumeFluctuation);
        source.pitch = pitch + UnityEngine.Random.Range(-pitchFluctuation, pitchFluctuation);
        source.PlayOneShot(clip);
    }

    public void Stop() {
        source.Stop();
    }

    /// <summary>
    /// Unlike Play, uses the exact settings with no jitter and loops the clip on the source.
    /// </summary>
    public void PlayMusic() {
        source.volume = volume;
        source.pitch = pitch;
        source.loop = true;
        source.Play();
    }

}
