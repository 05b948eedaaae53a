/// <summary>
/// Init stores the level index and shows; OnPlay hides, then loads that level.
/// </summary>
public class UIWindowPlay : UIBaseWindow
{
    private int levelIndex;

    public void Init(int levelIndex)
    {
        this.levelIndex = levelIndex;
        Show();
    }

    public void OnPlay()
    {
        Hide();
        LevelManager.Instance.LoadLevel(levelIndex);
    }
}
