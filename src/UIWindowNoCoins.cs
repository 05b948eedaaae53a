/// <summary>
/// Init only shows the window.
/// </summary>
public class UIWindowNoCoins : UIBaseWindow
{
    public void Init()
    {
        Show();
    }
}
