/*
 * Notice popup: ShowInfo sets the text and activates it, and Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoLabel : MonoBehaviour {
    public Text infoText;

    public void ShowInfo(string text) {
        infoText.text = text;
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
