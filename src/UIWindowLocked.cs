/// <summary>
/// Init only shows the window; the level index goes unused.
/// </summary>
public class UIWindowLocked : UIBaseWindow
{
    public void Init(int levelIndex)
    {
        Show();
    }
}
