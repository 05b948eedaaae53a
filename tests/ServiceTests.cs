/*
 * Checks purchases, ads and sound through the booted game, mostly by counting lines in the
 * captured console output. Store purchases go through unpaid unless Store.paysForTest is set. A
 * direct ProcessPurchase run traces how each product id credits coins and rage.
 */
using System.Collections.Generic;
using System.IO;
using PritaLor;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : Play
{
    [Fact]
    public void PurchasesGoToTheStoreUnpaidUnlessATestPays()
    {
        Save(2, coins: 100);
        Start();

        Do("Shop Buy500Rads");
        Assert.Equal("Something went wrong, ARRR...", Text("InfoLabel"));
        Assert.Equal(100, Data.coinCount);

        Store.paysForTest = true;
        Do("Shop BuyStarterPack");
        // The starter pack adds 500 coins and 5 rage: 100 + 500 = 600 and 1 + 5 = 6.
        Assert.Equal((600, 6, true), (Data.coinCount, Data.rageCount, Data.starterPackPurchased));
        Assert.Equal("Added +500 rads and +5 rage", Text("InfoLabel"));
        Assert.Equal("600", Text("CashText"));
        Assert.Contains("\"coinCount\":600,\"rageCount\":6", SaveFile);

        Do("GameManager BuyNoADS");
        Assert.False(AdManager.Instance.is_ads);
        Assert.True(File.Exists(Path.Combine(data, "systeminfo.xml")));
        Assert.Equal(1, Lines("Appodeal: hideBannerView"));

        Do("GameManager RestorePurchases");
        Assert.Equal(1, Lines("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));
    }

    [Fact]
    public void ProcessPurchaseCreditsEachPackAndRefusesAnUnknownProduct()
    {
        // With no Save, the start values of 1000 coins and 1 rage apply. After the six purchases
        // that gives 1000 + 500 + 2000 + 5000 + 500 = 9000 coins and 1 + 5 = 6 rage, while noads
        // and the unknown gold1 add nothing.
        Start();
        var results = new List<(string, bool, int, int)>();
        IAP.Instance.onPurchaseResult += (id, success, coins, rage) => results.Add((id, success, coins, rage));

        foreach (string id in new[] { "gold500", "gold2000", "gold5000", "starterpack", "noads", "gold1" })
            IAP.Instance.ProcessPurchase(new PurchaseEventArgs(new Product { definition = new ProductDefinition { id = id } }));

        Assert.Equal(new[]
        {
            ("gold500", true, 500, 0), ("gold2000", true, 2000, 0), ("gold5000", true, 5000, 0),
            ("starterpack", true, 500, 5), ("noads", true, 0, 0), ("gold1", false, 0, 0),
        }, results);
        Assert.Equal((9000, 6), (Data.coinCount, Data.rageCount));
        Assert.Equal(1, Lines("Unrecognized product: 'gold1'"));
    }

    [Fact]
    public void BannerShowsAtStartUnlessNoAdsWasBought()
    {
        Start();
        Assert.Equal(1, Lines("Appodeal: showBannerView"));
        Assert.Equal(1, Lines("banner opened"));

        // The data folder survives the first start, so the second boot finds this file. Because
        // Start replaces the log, the zero counts below see only the second boot.
        File.WriteAllText(Path.Combine(data, "systeminfo.xml"), "0");
        Start();
        Assert.Equal(0, Lines("Appodeal: showBannerView"));
        Assert.False(AdManager.Instance.is_ads);
        Do("GameManager ShowInterstitial");
        // "Appodeal: show" also matches the banner and rewarded messages, so zero here means no
        // show call of any kind was logged.
        Assert.Equal(0, Lines("Appodeal: show"));
    }

    [Fact]
    public void InterstitialAfterALevelPausesAndMutesWhileItShows()
    {
        Start();
        AdManager.Instance.interstitialOnLevelLost = 1f;
        Do("Pause OnInit", "Pause LevelEnd");

        string output = log.ToString();
        int opened = output.IndexOf("Interstitial opened");
        int stopped = output.IndexOf("Sound: music stopped");
        int closed = output.IndexOf("Interstitial closed");
        // The checks need the interstitial to open, then the music to stop, then the interstitial
        // to close. A missing later message gives -1 and fails the order.
        Assert.True(opened >= 0 && opened < stopped && stopped < closed);
        Assert.Equal(1, Lines("Music restarted"));
        Assert.False(GameManager.gm.pauseMode);
        Assert.False(Data.soundMuted);
    }

    [Fact]
    public void RewardedVideoIsRequestedCheckedAndShown()
    {
        Start();
        Do("GameManager RequestRewardedVideo", "GameManager IsRewardedVideoLoaded", "GameManager ShowRewarded");

        Assert.Equal(1, Lines("Appodeal: cache 128"));
        Assert.Equal(1, Lines("GameManager IsRewardedVideoLoaded: True"));
        Assert.Equal(1, Lines("Appodeal: show 128"));
    }

    [Fact]
    public void SoundPlaysWithJitterLoopsMusicAndMuteBringsTheMusicBack()
    {
        Start();
        AudioSource click = Get<AudioSource>("Sound1_Click");
        AudioSource music = Get<AudioSource>("Sound0_music");
        Assert.True(music.isPlaying && music.loop);

        Do("GameManager Play Click");
        Assert.Equal(1, Lines("Sound: Click"));
        // With the fixed seed set in Start, the click's pitch lands within 0.05 of 1 but not on 1.
        Assert.InRange(click.pitch, 0.95f, 1.05f);
        Assert.NotEqual(1f, click.pitch);

        SoundManager.Instance.Stop("music");
        Assert.False(music.isPlaying);

        Data.soundMuted = true;
        SoundManager.Instance.ToggleMute();
        // While muted, the click logs nothing and the count stays at one, but an unknown name
        // still logs its error.
        Do("GameManager Play Click", "GameManager Play Nope");
        Assert.Equal(1, Lines("Sound: Click"));
        Assert.Equal(1, Lines("No sound found (Nope)"));

        Data.soundMuted = false;
        // Unmuting starts the music again even though it was stopped by hand before.
        SoundManager.Instance.ToggleMute();
        Assert.True(music.isPlaying);
    }
}
