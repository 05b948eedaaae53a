/// <summary>
/// One level goal: a task type and a count, e.g. Buildings 4.
/// </summary>
[System.Serializable]
public class LevelTask
{
    public LevelTaskType type;
    public int count;
}
