/// <summary>
/// A level's time of day; Scenes.Loading makes only the second level Night.
/// </summary>
public enum DayNightTime
{
    Day,
    Night
}
