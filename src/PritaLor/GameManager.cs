/*
 * Singleton kept across scene loads, with later copies destroyed in Awake. A static flag makes
 * Start begin the "music" track only once while the flag stays set.
 */
using PritaLor;
using UnityEngine;

namespace PritaLor
{
	public class GameManager : MonoBehaviour
	{
		public static GameManager gm = null;

		public bool cheatMode = false;
		public bool pauseMode = false;
		public GameMode gameMode;

		private SoundManager soundManager;

		private static bool musicPlaying;

		void Awake()
		{
			if (gm == null)
			{
				gm = this;
				DontDestroyOnLoad(gameObject);
			}
			else
				Destroy(gameObject);
		}

		private void Start()
		{
			soundManager = SoundManager.Instance;
			if (!musicPlaying)
			{
				soundManager.PlayMusic("music");
				musicPlaying = true;
			}
		}
	}
}
