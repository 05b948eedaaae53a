/*
 * Boots the game under different saves and checks where it lands and what it logs. No save or a
 * corrupt save leads into level one, while two unlocked levels lead to the map. Progress written
 * by Data.Save is checked after a second Start and then reset from the map.
 */
using System.IO;
using System.Linq;
using PritaLor;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void FirstStartBootsTheManagersAndGoesToLevelOne()
    {
        Start();

        Assert.Equal("City1", Engine.sceneName);
        // Only one scene object may carry a GameManager, both here and after the level is loaded
        // from the map below.
        Assert.Single(Engine.SceneObjects(), go => go.GetComponent<GameManager>() != null);
        Assert.Equal(1, Lines("Sound: music looping"));
        Assert.Equal(1, Lines("Analytics: game_first_start"));
    }

    [Fact]
    public void LaterStartWithTwoLevelsUnlockedGoesToTheMapAndKeepsOneGameManager()
    {
        Save(2);
        Start();
        Assert.Equal("MenuMap", Engine.sceneName);

        Do("Level1 OnClick", "WindowPlay OnPlay", "wait 1");

        Assert.Equal("City1", Engine.sceneName);
        Assert.Single(Engine.SceneObjects(), go => go.GetComponent<GameManager>() != null);
        Assert.Equal(1, Lines("Sound: music looping"));
    }

    [Fact]
    public void ProgressIsSavedReadAtTheNextStartAndResetOnTheMap()
    {
        Start();
        Assert.Equal(new[] { true, false, false }, Data.levelData.Select(l => l.unlocked));
        Assert.Equal((1000, 1), (Data.coinCount, Data.rageCount));
        Data.coinCount = 1234;
        Data.rageCount = 7;
        Data.soundMuted = true;
        Data.starterPackPurchased = true;
        Data.levelData[1].unlocked = true;
        Data.Save();

        Start();
        // The next boot reads the saved values back and logs them. With level entries 0 and 1
        // unlocked, it reports max_level_unlocked=1.
        Assert.Equal(1, Lines("Analytics: game_start rage_count=7 coin_count=1234 max_level_unlocked=1"));
        Assert.Equal((1234, 7, true, true), (Data.coinCount, Data.rageCount, Data.soundMuted, Data.starterPackPurchased));
        Assert.Equal("1234", Text("CashText"));
        Assert.False(Active("Level2Lock"));

        // Resetting restores 1000 coins and 1 rage, clears both flags, relocks level 2 and deletes
        // state.json.
        Do("MapScreen ResetProgress");
        Assert.Equal((1000, 1, false, false), (Data.coinCount, Data.rageCount, Data.soundMuted, Data.starterPackPurchased));
        Assert.Equal("1000", Text("CashText"));
        Assert.True(Active("Level2Lock"));
        Assert.False(File.Exists(Path.Combine(data, "state.json")));
    }

    [Fact]
    public void CorruptSaveIsReportedAndTheGameStillStarts()
    {
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "state.json"), "{\"coinCount\": oops");

        Start();

        Assert.Equal(1, Lines("Persistent data corrupted"));
        Assert.Equal("City1", Engine.sceneName);
    }
}
