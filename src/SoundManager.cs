/*
 * Scene-wide sound registry. Awake makes the first instance the static singleton and gives every
 * configured Sound a child AudioSource. Play, PlayMusic and Stop look sounds up by name and skip
 * playback while sound is muted. The last requested music is remembered so ToggleMute can restart
 * it.
 */
using UnityEngine.Audio;
using PritaLor;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    [SerializeField]
    public Sound[] sounds;

    // Cache last music
    private Sound lastMusic;

    /// <summary>
    /// Logs an error and returns null when no instance has run Awake yet.
    /// </summary>
    public static SoundManager Instance {
        get {
            if (_instance == null) {
                Debug.LogError("SoundManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }
    private static SoundManager _instance;

    void Awake() {
        // Later instances stay in the scene without Init; the warning is left out when the object
        // also carries a GameManager.
        if (_instance != null) {
            if (GetComponent<GameManager>() == null) {
                Debug.LogWarning("More than one SoundManager in the scene");
            }
        } else {
            _instance = this;
            _instance.Init();
        }
    }

    void Init() {
        for (int i = 0; i < sounds.Length; i++) {
            GameObject go = new GameObject("Sound" + i + "_" + sounds[i].name, typeof(AudioSource));
            go.transform.SetParent(this.transform);
            sounds[i].SetSource(go.GetComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Linear search: the first Sound with a matching name wins, and an unknown name logs a warning
    /// and returns null.
    /// </summary>
    Sound getSound(string soundName) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == soundName) {
                return sounds[i];
            }
        }
        Debug.LogWarning("SoundManager: No sound found (" + soundName + ")");
        return null;
    }

    public void Play(string soundName) {
        Sound s = getSound(soundName);
        if (s != null) {
            if (!PersistentDataManager.Instance.soundMuted) {
                s.Play();
            }
        }
    }

    public void PlayMusic(string soundName) {
        Sound s = getSound(soundName);
        // Stored before the mute check, so music requested while muted is still restarted by
        // ToggleMute after unmuting.
        lastMusic = s;
        if (s != null) {
            if (!PersistentDataManager.Instance.soundMuted) {
                s.PlayMusic();
            }
        }
    }

    public void Stop(string soundName) {
        Sound s = getSound(soundName);
        if (s != null) {
            s.Stop();
        }
    }

    public void StopAll() {
        for (int i = 0; i < sounds.Length; i++) {
            sounds[i].Stop();
        }
    }

    /// <summary>
    /// Acts on the current mute flag: when muted it stops every source, otherwise it restarts only
    /// the remembered music.
    /// </summary>
    public void ToggleMute() {
        if (PersistentDataManager.Instance.soundMuted) {
            StopAll();
        } else {
            Debug.Log("Trying to restore music");
            if (lastMusic != null) {

                Debug.Log("Music restarted");
                lastMusic.PlayMusic();

            }
        }
    }


}
