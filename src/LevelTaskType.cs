/// <summary>
/// Task kinds; values 0 to 2 index the HUD's taskImages in this order.
/// </summary>
public enum LevelTaskType
{
    None,
    Buildings,
    Destroys
}
