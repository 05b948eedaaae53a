/*
 * Map button that labels and opens one level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelButtonWidget : MonoBehaviour {
    public int levelId;
    public Button btnPlay;
    public Text textId;
    public UIWindowPlay windowPlay;
    public UIWindowLocked windowLocked;
    public GameObject imgLock;

    public void OnClick() {

        // levelId is one-based, so level 1 reads levelData[0]; an unlocked level opens the play
        // window, otherwise the locked window opens.
        int index = levelId - 1;
        if (PersistentDataManager.Instance.levelData[index].unlocked) {
            windowPlay.Init(index);
        } else {
            windowLocked.Init(index);
        }
    }

    void Start() {
        textId.text = "Level " + (levelId).ToString();
    }
}
