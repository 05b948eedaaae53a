/*
 * Shared end-of-level window. OnInit shows it and records whether the tasks are done. Each exit
 * button first saves progress, unlocking the next level on a win, and may show an interstitial ad
 * before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameEnd : UIBaseWindow {
    public Text labelText;
    bool isWin = false;

    void OnLevelFinish(bool hasWon) {
        if(hasWon)
            LevelManager.Instance.UnlockNextLevel();

        PersistentDataManager.Instance.Save();

        // The ad shows when a uniform draw in [0, 1] falls below the win or loss chance, so 0.3
        // means roughly a 30 percent chance.
        float randomDraw = UnityEngine.Random.Range(0f, 1f);
        // Start the ADS
        float chance = AdManager.Instance.interstitialOnLevelWon;
        if(!hasWon)
            chance = AdManager.Instance.interstitialOnLevelLost;

        if(randomDraw < chance) {
            Debug.Log("Show Interstitial");
            AdManager.Instance.ShowInterstitial();
        }
    }
    public void LevelRestart() {
        OnLevelFinish(isWin);
        LevelManager.Instance.ReloadLevel();
    }

    public void LevelEnd() {
        OnLevelFinish(isWin);
        LevelManager.Instance.LoadMenu();
    }

    public void OnContinue() {
        OnLevelFinish(isWin);
        LevelManager.Instance.LoadNextLevel();
    }

    public void OnInit() {
        Show();
        if (LevelManager.Instance.IsLevelTasksDone()) {
            isWin = true;

            // Play music/SFX
            SoundManager.Instance.Play("Godzilla_Rage");
        } else {
            isWin = false;
        }
    }
}
