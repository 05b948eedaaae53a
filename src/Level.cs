/*
 * Serializable data for one level: unlock and free play flags with their costs, the lighting mode,
 * the tasks and the time.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public string name;
    public bool unlocked;
    public int unlockCost;
    public bool freeplay;
    public int freeplayCost;
    public DayNightTime dayTime;
    public LevelTask[] tasks;
    public int levelTime;     // Time of current level
}
