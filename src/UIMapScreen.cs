/*
 * Level map screen. At Start it shows the coin balance, hides its windows, updates the cash
 * whenever the shop reports an operation and sets lock icons for locked levels. ResetProgress
 * wipes saved data, rebuilds the level data and then refreshes both displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapScreen : MonoBehaviour
{
    public Text gameCashText;
    public UIWindowPlay windowPlay;
    public UIWindowLocked windowLocked;
    public UIWindowNoCoins windowNoCoins;
    public UIShopScreen windowShop;

    public UILevelButtonWidget[] levelButtons;

    public void ShowWindowLocked()
    {
        windowLocked.Show();
    }

    // Use this for initialization
    void Start()
    {
        UpdateCash();
        windowPlay.Hide();
        windowLocked.Hide();
        windowNoCoins.Hide();
        windowShop.Hide();

        // Keeps the balance in step with purchases made through the shop window.
        windowShop.onShopOperation += UpdateCash;

        UpdateLevelButtons();
    }
    public void UpdateLevelButtons() {
        var levels = PersistentDataManager.Instance.levelData;
        var buttons = GetComponentsInChildren<UILevelButtonWidget>();
        foreach (UILevelButtonWidget button in buttons) {
            if (button != null) {
                int id = button.levelId - 1;

                // Buttons whose one-based levelId has no levelData entry are skipped with a
                // warning; levelId 0 gives index -1.
                if (id < 0 || id >= levels.Length) {
                    Debug.LogWarning("No level data found for " + id);
                    continue;
                }

                button.imgLock.SetActive(!levels[id].unlocked);
            }
        }

    }
    
    public void UpdateCash() { 
        gameCashText.text = PersistentDataManager.Instance.coinCount.ToString();
    }
    
    public void ResetProgress() {
        // Reset all progress
        PersistentDataManager.Instance.ResetSavedData();
        LevelManager.Instance.FillInitialData();
        
        UpdateCash();
        UpdateLevelButtons();
    }
}
