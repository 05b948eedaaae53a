/*
 * Button handler that opens the assigned window through UIBaseWindow.Show.
 */
using UnityEngine;

public class UIComingSoonButtonWidget : MonoBehaviour {

    public UIBaseWindow windowComingSoon;

    public void OnClick() {
        windowComingSoon.Show();
    }

}
