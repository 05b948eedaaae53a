/*
 * Shows only tabs[index]; an out-of-range index hides every tab.
 */
using UnityEngine;

public class UITabSelectorWidget : MonoBehaviour
{
    public GameObject[] tabs;

    public void ChangeTab(int index)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == index);
        }
    }
}
