/*
 * Base for modal windows: showing one pauses game time, hiding restores normal speed, and OnClick
 * plays the shared click sound.
 */
using UnityEngine;

public class UIBaseWindow : MonoBehaviour {
    public bool IsActive() {
        return gameObject.activeSelf;
    }

    public virtual void Show() {
        Time.timeScale = 0f;
        gameObject.SetActive(true);
    }

    public void Hide() {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
    }

    public void OnClick() {
        SoundManager.Instance.Play("Click");
    }
}
