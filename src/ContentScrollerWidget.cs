/*
 * Steps the ScrollRect on this GameObject sideways from left and right button handlers, starting
 * at the leftmost position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentScrollerWidget : MonoBehaviour {
    public GameObject gridScrollRight;
    public GameObject gridScrollLeft;

    ScrollRect scrollRect;

    private void Awake() {
        scrollRect = GetComponent<ScrollRect>();
    }

    private void Start() {
        scrollRect.horizontalNormalizedPosition = 0;    // Start from the leftmost position
    }

    public void OnScrollRightPressed() {
        float pos = scrollRect.horizontalNormalizedPosition;   // [0..1] value
        // Each press moves by 0.6 of the normalized range, clamped to [0, 1]; from 0.5, right
        // gives 1 and left gives 0.
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(pos + (1f - 0.4f));
    }

    public void OnScrollLeftPressed() {
        float pos = scrollRect.horizontalNormalizedPosition;   // [0..1] value
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(pos - (1f - 0.4f));
    }

}
