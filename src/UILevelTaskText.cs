/*
 * Shows the current level's tasks. Start enables one counter per non-None task with its icon,
 * fills the counters with zeros and builds the task texts. UpdateValue listens to
 * LevelManager.onLevelStatsChanged while this object is enabled. It rewrites each counter as
 * progress/target, turns it green once the target is reached and blinks the counter for the stat
 * that just changed. CheckNextTask steps the headline through the task texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelTaskText : MonoBehaviour {
    public Text txt;
    public BuildingsCounterWidget[] counters;

    public Text tasksText;

    public Sprite[] taskImages;
    private string[] taskStringArray;
    private int currentTaskShow = 0;


    // Use this for initialization
    void Start() {
        for (int i = 0; i < counters.Length; i++) {
            counters[i].gameObject.SetActive(false);    // Disable each counter
        }

        Level currentLevel = LevelManager.Instance.GetCurrentLevel();
        // Stats arrays are indexed by LevelTaskType value, with one slot per enum name.
        int statCountArraySize = System.Enum.GetNames(typeof(LevelTaskType)).Length;
        
        for (int i = 0; i < currentLevel.tasks.Length; i++) {
            if(currentLevel.tasks[i].type != LevelTaskType.None) {
                // Counter i belongs to task i, so counters needs at least as many entries as the
                // level has tasks.
                counters[i].gameObject.SetActive(true);
                counters[i].imgTask.sprite = taskImages[(int)currentLevel.tasks[i].type];
            }
        }

        // A zero-filled array with None as the changed stat shows 0/target on every counter
        // without any blink.
        UpdateValue(new int[statCountArraySize], LevelTaskType.None);

        taskStringArray = new string[currentLevel.tasks.Length];
        for (int i = 0; i < taskStringArray.Length; i++) {
            taskStringArray[i] = "Crash " + currentLevel.tasks[i].count + " " + currentLevel.tasks[i].type.ToString();
        }

        tasksText.text = taskStringArray[0];

        txt.text = "Hit and Smash!";
    }

    public void CheckNextTask() {
        // Stops at the last text; with three tasks it advances at most twice.
        if (currentTaskShow<(taskStringArray.Length-1)) {
            currentTaskShow++;
            tasksText.text = taskStringArray[currentTaskShow];
            this.tasksText.gameObject.GetComponent<Animator>().Play("TextTaskNew_Show",-1,0f);
        }
    }
    void OnEnable() {
        LevelManager.onLevelStatsChanged += UpdateValue;
    }

    void OnDisable() {
        LevelManager.onLevelStatsChanged -= UpdateValue;
    }

    void UpdateValue(int[] stats, LevelTaskType lastUpdatedStat) {

        Level currentLevel = LevelManager.Instance.GetCurrentLevel();

        for (int i = 0; i < currentLevel.tasks.Length; i++) {
            if(currentLevel.tasks[i].type != LevelTaskType.None) {
                counters[i].raizedCounter.text = stats[(int)currentLevel.tasks[i].type].ToString() + "/" + currentLevel.tasks[i].count;

                if(stats[(int)currentLevel.tasks[i].type] >= currentLevel.tasks[i].count) {
                    counters[i].raizedCounter.color = Color.green;
                }

                if (currentLevel.tasks[i].type == lastUpdatedStat)
                    counters[i].anim.Play("Blink");
            }
        }
    }
    
}
