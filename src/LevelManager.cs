/*
 * Keeps the level list, the index of the level being played and per-task counters for it, and
 * switches between scenes. Loading a level resets the counters, records the index and passes the
 * scene name to LevelLoader through a static field before opening the loading scene. Gameplay
 * reports crashes through OnCrashed, which updates the counters and notifies onLevelStatsChanged
 * listeners, and IsLevelTasksDone compares the counters with the level's tasks. At Start it sizes
 * the persistent level data to the level list, seeds it on a first run and sends start analytics.
 */
using System.Collections.Generic;
using PritaLor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Listeners get the live counters array, not a copy, indexed by LevelTaskType.
    /// </summary>
    public delegate void OnLevelStatsChanged(int[] stats, LevelTaskType lastUpdatedStat);
    public static OnLevelStatsChanged onLevelStatsChanged;

    public int initialCoinCount;
    public int initialRageCount = 1;

    [Range(0f, 1f)]
    public float rageBonusSpawnProbability = 0.01f;

    [SerializeField]
    public Level[] levels;

    private int currentLevel;
    private int[] stats;

    private static LevelManager _instance;

    public static LevelManager Instance
    {
        get
        {
            // Logs an error but still returns null when no LevelManager has woken.
            if (_instance == null)
            {
                Debug.LogError("LevelManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Duplicates are kept but ignored; only the first one is returned by Instance and sets up
        // counters.
        if (_instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one LevelManager in the scene");
            }
        }
        else
        {
            _instance = this;
            _instance.Init();
        }
    }

    private void Init()
    {
        // One counter per LevelTaskType name; indexing by (int)type relies on the enum values
        // running from 0 without gaps.
        int statsCount = System.Enum.GetNames(typeof(LevelTaskType)).Length;
        stats = new int[statsCount];
    }

    void Start()
    {
        FillInitialData();
    }

    public void FillInitialData()
    {
        // Keeps saved entries up to the level count and adds default entries for any extra levels,
        // so levelData[i] exists for every level index.
        System.Array.Resize<PersistentLevelData>(ref PersistentDataManager.Instance.levelData, levels.Length);
        // A missing save file counts as a first start: coins, rage and level flags are seeded from
        // the inspector values, but nothing is saved here.
        if (!PersistentDataManager.Instance.IsDataSaved())
        {
            PersistentDataManager.Instance.rageCount = initialRageCount;
            PersistentDataManager.Instance.coinCount = initialCoinCount;
            PersistentDataManager.Instance.starterPackPurchased = false;
            PersistentDataManager.Instance.soundMuted = false;

            for (int i = 0; i < levels.Length; ++i)
            {
                PersistentDataManager.Instance.levelData[i].unlocked = levels[i].unlocked;
                PersistentDataManager.Instance.levelData[i].freeplay = levels[i].freeplay;
            }
            AnalyticsEvent.Custom("game_first_start");
        }
        else
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["rage_count"] = PersistentDataManager.Instance.rageCount;
            parameters["coin_count"] = PersistentDataManager.Instance.coinCount;

            int unlocked_level = 0;
            int freeplayed_level = 0;

            // Keeps the last index that has each flag set, so unlocked flags true, true, false
            // report a maximum of 1; with no flags set the value stays 0.
            for (int i = 0; i < levels.Length; ++i)
            {
                if(PersistentDataManager.Instance.levelData[i].unlocked)
                {
                    unlocked_level = i;
                }
                if(PersistentDataManager.Instance.levelData[i].freeplay)
                {
                    freeplayed_level = i;
                }
            }
            parameters["max_level_unlocked"] = unlocked_level;
            parameters["max_freeplay"] = freeplayed_level;

            AnalyticsEvent.Custom("game_start", parameters);
        }
    }

    private void LoadLevel(string levelName)
    {
        // LevelLoader reads this static field when the loading scene starts.
        LevelLoader.levelToLoad = levelName;
        SceneManager.LoadScene("LoadingScene");
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("MenuMap");
    }

    public bool LoadLevel(int levelIndex)
    {
        // An out-of-range index leaves currentLevel and the counters unchanged.
        if (levelIndex >= levels.Length || levelIndex < 0)
        {
            Debug.LogWarning("Level not found: " + levelIndex);
            return false;
        }

        // Counters are reset before the scene changes, so the new level starts at zero.
        ResetStats();
        currentLevel = levelIndex;
        LoadLevel(levels[levelIndex].name);
        return true;
    }

    public void ReloadLevel()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("level_id", currentLevel);
        parameters.Add("time_elapsed", Time.timeSinceLevelLoad);
        AnalyticsEvent.Custom("level_reload", parameters);
        // Reloading runs the same reset as a fresh load.
        LoadLevel(currentLevel);
    }

    public void LoadNextLevel()
    {
        // On success LoadLevel has already advanced currentLevel, so the unlock below applies to
        // the level just opened.
        if (!LoadLevel(currentLevel + 1))
        {
            LoadMenu();
            Debug.LogWarning("No more levels, last one is " + currentLevel);
        }
        else
        {
            if (!PersistentDataManager.Instance.levelData[currentLevel].unlocked)
            {
                // Updates both the inspector copy and the persistent copy, then saves.
                levels[currentLevel].unlocked = true;
                PersistentDataManager.Instance.levelData[currentLevel].unlocked = true;
                PersistentDataManager.Instance.Save();
            }
        }
    }

    public Level GetCurrentLevel()
    {
        // currentLevel starts at 0, so before any load this returns the first level.
        return levels[currentLevel];
    }

    private void ResetStats()
    {
        System.Array.Clear(stats, 0, stats.Length);
    }

    public void OnCrashed(LevelTaskType type)
    {
        // Counts keep rising after a task's target is reached; nothing caps them.
        stats[(int)type]++;
        if (onLevelStatsChanged != null)
        {
            onLevelStatsChanged(stats, type);
        }
    }

    public bool IsLevelTasksDone()
    {
        Level current = GetCurrentLevel();
        // Destroys tasks are skipped, so only the other task types must reach their counts; a
        // level with no tasks counts as done.
        foreach (var task in current.tasks)
        {
            if (task.type == LevelTaskType.Destroys)
            {
                continue;
            }
            int typeStat = stats[(int)task.type];
            if (typeStat < task.count)
            {
                return false;
            }
        }
        return true;
    }

    public void UnlockNextLevel()
    {
        // On the last level nothing is unlocked.
        if (currentLevel + 1 >= levels.Length)
        {
            //level is last
            return;
        }
        // Changes only the persistent data, not levels[], and saves only when the flag was off.
        if (!PersistentDataManager.Instance.levelData[currentLevel + 1].unlocked)
        {
            PersistentDataManager.Instance.levelData[currentLevel + 1].unlocked = true;
            PersistentDataManager.Instance.Save();
        }
    }
}
