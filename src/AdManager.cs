/*
 * Singleton that wraps the Appodeal SDK. On Awake, the first instance checks for a marker file: if
 * it exists, ads stay off; otherwise a coroutine initializes the SDK and then shows a banner.
 * Every show and cache call is gated by is_ads. When an interstitial is shown, the game is paused
 * and sound muted; both are restored when it closes or is clicked. RemoveAds writes the marker
 * file so that later launches skip ads.
 */
using System.Collections;
using System.IO;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using PritaLor;
using UnityEngine;

public class AdManager : MonoBehaviour, IBannerAdListener, IInterstitialAdListener
{
    private const string appKey = "YOUR_APPODEAL_APP_KEY";
    
    private static AdManager _instance;

    public bool is_ads = true;
    /// <summary>
    /// Mute setting saved by MuteSounds so that TurnBackSounds can restore it after the
    /// interstitial.
    /// </summary>
    private bool soundState;

    [Header("Interstitial Probability If Lost")]
    [Range(0f, 1f)]
    public float interstitialOnLevelLost = 0.75f;
    [Header("Interstitial Probability If Won")]
    [Range(0f, 1f)]
    public float interstitialOnLevelWon = 1f;


    public static AdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("AdManager not present in the scene. Please add GameManager object");
            }

            return _instance;
        }
    }


    private void Awake()
    {
        if (_instance != null)
        {
            // A second instance is only logged, and only when its object has no GameManager; it is
            // never destroyed or used.
            if (GetComponent<GameManager>() == null)
                Debug.LogWarning("More than one AdManager in the scene");
        }
        else
        {
            _instance = this;
            _instance.Init();
        }
    }

    private void Init()
    {
        // Only the file's presence matters; its contents are never read.
        if (File.Exists(Application.persistentDataPath + "/systeminfo.xml"))
        {
            is_ads = false;
        }
        else
        {
            StartCoroutine(DoStart());
        }

    }

    private IEnumerator DoStart()
    {
        
        Appodeal.disableNetwork("yandex");
        Appodeal.disableNetwork("inmobi");

        Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, 195);
        // Waits one frame after initialize before requesting the banner.
        yield return null;

        ShowBanner();
    }

    

    // ---------- BANNER ADS ---------- 

    public void ShowBanner()
    {
        if (is_ads)
        {
            Appodeal.showBannerView(8, -2, "banner_view");
        }
    }

    public void onBannerLoaded(bool precache)
    {
        print("banner loaded");
    }

    public void onBannerFailedToLoad()
    {
        print("banner failed");
    }

    public void onBannerShown()
    {
        print("banner opened");
    }

    public void onBannerClicked()
    {
        print("banner clicked");
    }

    // ---------- INTERSTITIAL ADS ---------- 

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public void ShowInterstitial()
   {
      
      if (is_ads)
      {
         // Shows only an interstitial already loaded; nothing here requests a load, so the call is
         // silently skipped otherwise.
         if (Appodeal.isLoaded(3))
         {
            Appodeal.show(3);
         }
      }
   }

    public void onInterstitialLoaded(bool isPrecache)
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        print("Interstitial opened");
        
        MuteSounds();
        // Pausing goes through the shared GameManager instance, so one must exist when the ad is
        // shown.
        GameManager.gm.pauseMode = true;
    }

    public void onInterstitialClosed()
    {
        print("Interstitial closed");
        GameManager.gm.pauseMode = false;
        TurnBackSounds();
    }

    public void onInterstitialClicked()
    {
        print("Interstitial clicked");
        GameManager.gm.pauseMode = false;
        TurnBackSounds();
    }

    // ---------- VIDEO ADS ---------- 

    /// <summary>
    /// Requests the rewarded video.
    /// </summary>
    public void RequestRewardedVideo()
    {
        if (is_ads)
        {
            Appodeal.cache(128);
            
        }
    }

    /// <summary>
    /// Determines whether this instance is rewarded video loaded.
    /// </summary>
    /// <returns><c>true</c> if this instance is rewarded video loaded; otherwise, <c>false</c>.</returns>
    public bool IsRewardedVideoLoaded()
    {
        // Reports false whenever ads are disabled, whatever the SDK has cached.
        if (is_ads)
        {
            if (Appodeal.isLoaded(128))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the rewarded video.
    /// </summary>
    public void ShowRewarded()
    {
        if (is_ads)
        {
            // Uses the same code 128 that RequestRewardedVideo caches, so a video shows only after
            // that cache has finished loading.
            if (Appodeal.isLoaded(128))
            {
                Appodeal.show(128);
            }
        }
    }

    // ---------- NON-ADS FUNCTIONALITY ---------- 

    /// <summary>
    /// Removes the ads.
    /// </summary>
    public void RemoveAds()
    {
        Appodeal.hideBannerView();
        is_ads = false;
        // Creates or overwrites the marker file; the written value is irrelevant because Init only
        // checks that the file exists.
        var info = new StreamWriter(Application.persistentDataPath + "/systeminfo.xml");
        info.WriteLine(0);
        info.Close();
    }

    private void MuteSounds()
    {
        // The earlier value is captured before being forced to true; TurnBackSounds reads it back,
        // so it must run after this.
        soundState = PersistentDataManager.Instance.soundMuted;
        PersistentDataManager.Instance.soundMuted = true;
        SoundManager.Instance.ToggleMute();
    }

    private void TurnBackSounds()
    {
        PersistentDataManager.Instance.soundMuted = soundState;
        SoundManager.Instance.ToggleMute();
    }
    
    
    
}
