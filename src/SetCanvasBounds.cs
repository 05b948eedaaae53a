/*
 * Fits this RectTransform's anchors to the screen safe area once, in Start, widened on both sides
 * by a quarter of the left inset.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour {

    private RectTransform panel;
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    void ApplySafeArea(Rect area) {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;
        // Pixel corners become fractions of the screen size, which is what anchors expect.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    // Use this for initialization
    void Start () {
        panel = GetComponent<RectTransform>();

        if (!panel) {
            Debug.Log("No suitable panel for SetCanvasBounds");
            return;
        }

        Rect safeArea = Screen.safeArea;
        // With safeArea.xMin 80, dx is 20, so the rect grows 20 pixels on the left and 20 on the
        // right.
        float dx = safeArea.xMin / 4f;

        safeArea.xMin -= dx;
        safeArea.xMax += dx;

        if (safeArea != lastSafeArea) {
            ApplySafeArea(safeArea);
        }
    }
}
