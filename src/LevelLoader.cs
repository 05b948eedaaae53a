/*
 * A loading screen that loads the scene named in the static levelToLoad. With no name set, it
 * opens the current level, or the menu map when more than one level is unlocked. A coroutine
 * drives the progress bar each frame and moves the godzi and godziGlow images with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public Slider progressBar;
    public Text loadingText;
    public RectTransform godzi;
    public RectTransform godziGlow;

    public static string levelToLoad = string.Empty;

    void Start()
    {
        progressBar.value = 0f;

        // Empty when nothing has set levelToLoad since the app started.
        if (levelToLoad == string.Empty)
        {
            int unlockedLevels = 0;
            foreach (var level in PersistentDataManager.Instance.levelData)
            {
                if (level.unlocked)
                {
                    ++unlockedLevels;
                }
            }

            if (unlockedLevels > 1)
            {
                LevelManager.Instance.LoadMenu();
                return;
            }

            levelToLoad = LevelManager.Instance.GetCurrentLevel().name;
        }

        StartCoroutine(AsyncLoadLevel(levelToLoad));
    }

    IEnumerator AsyncLoadLevel(string levelName)
    {
        // Waits one frame before loading so the screen is drawn at zero progress.
        yield return null;
        // Restores normal time so the loaded scene does not start frozen if the scale was left at
        // zero.
        Time.timeScale = 1f;
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (!operation.isDone)
        {
            // Unity reports async load progress only up to 0.9 until activation, so 0.9 maps to a
            // full bar; for example, 0.45 gives 0.5.
            if (operation.progress <= 0.9f)
            {
                progressBar.value = Mathf.Clamp01(operation.progress / 0.9f);
            }
            else
            {
                progressBar.value = 1f;
                loadingText.text = "Starting...";
            }
            Vector3 pos = godzi.localPosition;
            // At a bar value of 0.5, godzi y is 72*0.5-48 = -12, and the glow x below is
            // 1008*0.5-504 = 0.
            pos.y = 72f * progressBar.value - 48f;
            godzi.localPosition = pos;
            Vector3 posG = godziGlow.localPosition;
            posG.x = 1008f * progressBar.value - 504f;
            godziGlow.localPosition = posG;
            yield return null;
        }
    }
}
