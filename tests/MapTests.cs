/*
 * Drives the map scene by sending text commands to the booted game and then reading the scene
 * objects by name. Each test writes a save with Save and then boots with Start, so the map opens
 * with the unlocked levels and coins given there. The tests cover level locks and windows,
 * scrolling and the safe-area panel, the coin shop and the hidden cheat switch.
 */
using PritaLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : Play
{
    [Fact]
    public void MapShowsCashAndLocksAndItsButtonsOpenThePlayOrLockedWindow()
    {
        Save(2, coins: 2500);
        Start();
        Assert.Equal("2500", Text("CashText"));
        Assert.Equal("Level 2", Text("Level2Text"));
        Assert.False(Active("Level2Lock"));
        Assert.True(Active("Level3Lock"));

        Do("Level3 OnClick");
        Assert.True(Active("WindowLocked"));
        Assert.False(Active("WindowPlay"));

        Do("WindowLocked Hide", "Level2 OnClick");
        Assert.True(Active("WindowPlay"));

        // After 0.04 seconds the loading scene is up, and only after one more second has City2
        // replaced it.
        Do("WindowPlay OnPlay", "wait 0.04");
        Assert.Equal("LoadingScene", Engine.sceneName);
        Do("wait 1");
        Assert.Equal("City2", Engine.sceneName);
    }

    [Fact]
    public void MapScrollsComingSoonAndSafeArea()
    {
        Save(2);
        Start();
        ScrollRect scroll = Get<ScrollRect>("Scroller");

        Do("Scroller OnScrollRightPressed");
        Assert.Equal(0.6f, scroll.horizontalNormalizedPosition, 3);
        Do("Scroller OnScrollRightPressed");
        Assert.Equal(1f, scroll.horizontalNormalizedPosition, 3);
        Do("Scroller OnScrollLeftPressed");
        Assert.Equal(0.4f, scroll.horizontalNormalizedPosition, 3);

        Do("ComingSoonButton OnClick");
        Assert.True(Active("WindowComingSoon"));
        Assert.Equal(0f, Time.timeScale);

        // The safe area (80, 0, 1840, 1080) widened by a quarter of its left inset on each side.
        var panel = (RectTransform)Find("SafeArea").transform;
        // A quarter of the 80 left inset is 20, so the left edge becomes 80 - 20 = 60 and the
        // right edge 80 + 1840 + 20 = 1940. Each is divided by the 1920 width, which puts the
        // right anchor past 1.
        Assert.Equal(60f / 1920f, panel.anchorMin.x, 4);
        Assert.Equal(1940f / 1920f, panel.anchorMax.x, 4);
    }

    [Fact]
    public void ShopSellsRageForCoinsAndFollowsTheCash()
    {
        Save(2, coins: 600);
        Start();

        Do("Shop Show");
        Assert.Equal("0.99 USD", Text("Price500"));
        Assert.Equal("1.99 USD", Text("PriceStarter"));
        Assert.True(Active("StarterBundle"));

        // Five rage cost 500 coins here: 600 drops to 100 and rage goes from 1 to 6. The save file
        // already holds the new counts when the call returns.
        Do("Shop Buy5Rage");
        Assert.Equal((100, 6), (Data.coinCount, Data.rageCount));
        Assert.Equal("100", Text("CashText"));
        Assert.Equal("Added +5 rage", Text("InfoLabel"));
        Assert.False(Active("Shop"));
        Assert.Contains("\"coinCount\":100,\"rageCount\":6", SaveFile);

        Do("Shop Buy20Rage");
        Assert.True(Active("WindowNoCoins"));
        Assert.Equal((100, 6), (Data.coinCount, Data.rageCount));

        // The cheat adds 5000 to the 100 coins left, giving 5100 on the cash label.
        Do("Shop Cheat5000Rads");
        Assert.Equal("5100", Text("CashText"));

        Data.starterPackPurchased = true;
        Do("Shop Show");
        Assert.False(Active("StarterBundle"));
        Assert.False(Active("CashLeft"));
    }

    [Fact]
    public void EighthTapEnablesCheatModeOnceAndLevelsShowTheFpsCounter()
    {
        Save(2);
        Start();
        // Seven taps leave the cheat button hidden and the eighth turns cheat mode on. The ninth
        // tap, sent in the same call, must not log the enable message a second time.
        for (int i = 0; i < 7; i++) Do("CheatModeEnabler OnCheatButton");
        Assert.False(Active("CheatButton"));

        Do("CheatModeEnabler OnCheatButton", "CheatModeEnabler OnCheatButton");
        Assert.True(Active("CheatButton"));
        Assert.True(GameManager.gm.cheatMode);
        Assert.Equal(1, Lines("Cheat Mode enabled"));

        Do("Level1 OnClick", "WindowPlay OnPlay", "wait 1");
        Assert.True(Active("FramerateCounter"));
    }
}
