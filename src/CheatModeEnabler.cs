/*
 * Counts presses; exactly the eighth turns on cheat mode and shows the cheat button.
 */
using PritaLor;
using UnityEngine;

public class CheatModeEnabler : MonoBehaviour
{
	public GameObject cheatButton;
	int pressCount = 0;

	public void OnCheatButton()
	{
		pressCount++;
		if (pressCount == 8)
		{
			GameManager.gm.cheatMode = true;
			cheatButton.SetActive(true);
			Debug.Log("Cheat Mode enabled");
		}
	}
}
