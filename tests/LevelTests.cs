/*
 * Runs the game's levels end to end through the Play base class. Each test starts a level with
 * Start, StartAt or Start(ai: true) and drives it with string commands given to Do, such as "wait
 * 0.5", "hold LeftArrow", "swipe 10" or a call like "HUD OnRageButtonClick". It then checks
 * lights, texts, animator states, live objects, counted log lines and the save file. The cases
 * cover the day and night set-up, steering and run speed, attacks, rage and its bonus, tasks and
 * counters, winning and losing at time-up, pause and menu, the autopilot and the laser turret.
 * Distances and times are checked against the seconds passed to wait, with a tolerance where
 * frames make them inexact.
 */
using System;
using PritaLor;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void DayLevelSetsLightBuildingsAndTaskTexts()
    {
        Start();
        LevelController controller = Get<LevelController>("LevelController");
        Assert.Equal(1f, Get<Light>("Light").intensity);
        Assert.Equal(controller.dayLightColor, Get<Light>("Light").color);

        Transform building = Find("Building_5_0").transform;
        // By day the building's Lights, Broken and FX children start switched off and its mesh has
        // no emission; the night test checks that Lights is on there.
        Assert.False(building.Find("Lights").gameObject.activeSelf);
        Assert.False(building.Find("Broken").gameObject.activeSelf);
        Assert.False(building.Find("FX").gameObject.activeSelf);
        Assert.Equal(0f, building.Find("Mesh").GetComponent<Renderer>().material.GetFloat("_EmissionStrength"));

        Assert.Equal("Hit and Smash!", Text("TaskText"));
        Assert.Equal("Crash 4 Buildings", Text("TasksText"));
        Assert.Equal("0/4", Text("Counter0Text"));
        Assert.False(Active("Counter1"));
        Assert.False(Active("FramerateCounter"));
    }

    [Fact]
    public void NightLevelDimsTheLightAndLightsTheBuildings()
    {
        StartAt(2);
        LevelController controller = Get<LevelController>("LevelController");

        Assert.Equal(0.5f, Get<Light>("Light").intensity);
        Assert.Equal(controller.nightFogColor, Camera.main.backgroundColor);
        Assert.True(Find("Building_5_0").transform.Find("Lights").gameObject.activeSelf);
        Assert.Equal("0/2", Text("Counter1Text"));
    }

    [Fact]
    public void MonsterRunsForwardAndTheArrowKeysTurnIt()
    {
        Start();
        float z = Monster.z;
        Do("wait 0.5");
        // Half a second of running adds half a unit of z, about one unit per second; precision 1
        // rounds both sides to one decimal place before they are compared.
        Assert.Equal(z + 0.5f, Monster.z, 1);

        Do("hold LeftArrow", "wait 0.5", "release LeftArrow");
        Assert.True(Monster.x < -0.3f);
        Vector3 heading = Heading;
        Assert.True(heading.x < -0.5f);

        // The camera follows the monster, so the heading holds once the key is let go.
        Do("wait 0.5");
        Assert.Equal(heading.x, Heading.x, 0.01f);
        Assert.Equal(heading.z, Heading.z, 0.01f);
    }

    static Vector3 Heading => Find("Godzilla").transform.forward;

    [Fact]
    public void ShiftHalvesTheRunAndPauseModeStopsIt()
    {
        Start();
        float z = Monster.z;
        Do("hold LeftShift", "wait 0.6", "release LeftShift");
        // With Shift held, the 0.6 s run covers 0.3, so the speed is halved: 0.6 × 0.5 = 0.3.
        Assert.Equal(z + 0.3f, Monster.z, 1);

        GameManager.gm.pauseMode = true;
        z = Monster.z;
        Do("wait 0.5");
        Assert.Equal(z, Monster.z);
    }

    [Fact]
    public void SwipeAndTheOnScreenButtonsSteerAndTheButtonsHide()
    {
        Start();
        Do("swipe 10", "wait 0.3", "lift");
        Assert.True(Heading.x > 0.5f);

        float x = Heading.x;
        Do("HUD OnLeftButtonDown", "wait 0.3", "HUD OnLeftButtonUp");
        // The left button swings the heading's x down by more than 0.5. Using a button sends both
        // on-screen buttons to their hide state.
        Assert.True(Heading.x < x - 0.5f);
        Assert.Equal("ControlButton_Hide", Get<Animator>("LeftButton").state);
        Assert.Equal("ControlButton_Hide", Get<Animator>("RightButton").state);
    }

    [Fact]
    public void TouchingABuildingAttacksAndSmashesIt()
    {
        Start();
        Do("wait 1.3");
        Assert.StartsWith("Attack", Get<Animator>("Godzilla").state);

        Do("wait 1");
        // One second later only Building_0_1 has fallen. The counter reads 1/4 and blinks, the
        // score is 30, the ruin shows, a radiation bonus spawns and the destroy sound plays once.
        Assert.False(Alive("Building_0_1"));
        Assert.True(Alive("Building_0_0"));
        Assert.Equal("1/4", Text("Counter0Text"));
        Assert.Equal("Score: 30", Text("GameScoreText"));
        Assert.Equal("Blink", Get<Animator>("Counter0").state);
        Assert.True(Find("Building_0_1").transform.Find("Broken").gameObject.activeSelf);
        Assert.Contains(Engine.SceneObjects(), go => go.name == "RadiationBonus(Clone)");
        Assert.Equal(1, Lines("Sound: Building_Destroy"));
    }

    [Fact]
    public void StrongBuildingTakesTwoAttacks()
    {
        Start();
        // Placed at z 12.1, the monster reaches Building_2_1 within 0.4 s. One attack leaves it 1
        // hit point, and it falls to a second attack within the next 1.5 s.
        Find("Godzilla").transform.position = new Vector3(0, 0, 12.1f);
        Do("wait 0.4");
        Assert.True(Alive("Building_2_1"));
        Assert.Equal(1f, Get<BuildingController>("Building_2_1").hitPoints);

        Do("wait 1.5");
        Assert.False(Alive("Building_2_1"));
    }

    [Fact]
    public void RageRunsFastWrecksBuildingsAtATouchAndGlows()
    {
        Start();
        Color glow = Get<SkinnedMeshRenderer>("Body").material.GetColor("_EmissionColor");

        Do("hold R", "wait 0.1", "release R");
        // The level starts with one rage, so pressing R spends it. At zero the Count text shows
        // "+" instead of a number.
        Assert.Equal(0, Data.rageCount);
        Assert.Equal("+", Text("Count"));
        Assert.Equal("UltimateRunLoop", Get<Animator>("Godzilla").state);

        Do("wait 2");
        // Two seconds of rage carry the monster past z = 20, over ten times the normal run, and a
        // building it touches falls at once.
        Assert.True(Monster.z > 20f);
        Assert.False(Alive("Building_3_1"));
        Assert.True(Get<SkinnedMeshRenderer>("Body").material.GetColor("_EmissionColor").r > glow.r);

        // Rows 0 to 11 in the middle and three utilities on the way.
        Do("wait 5");
        Assert.Equal("Score: 390", Text("GameScoreText"));
    }

    [Fact]
    public void RageAddsSixSecondsThenFiveAndWithoutRageOpensTheShop()
    {
        Start();
        Data.rageCount = 2;
        PlayerColliderScript player = Get<PlayerColliderScript>("Godzilla");

        // Each tap is followed by a frame of 1/30 s.
        Do("HUD OnRageButtonClick");
        // The first tap gives 6 s less one frame, within 0.05. The second adds 5 for 11 less two
        // frames, within 0.1.
        Assert.Equal(6f, player.rageTime, 0.05f);
        Do("HUD OnRageButtonClick");
        Assert.Equal(11f, player.rageTime, 0.1f);
        Assert.False(Active("Shop"));

        Do("HUD OnRageButtonClick");
        Assert.Equal(11f, player.rageTime, 0.1f);
        Assert.True(Active("Shop"));
        Assert.Equal(0f, Time.timeScale);

        // The shop that the tap opened has found the player; it refreshes the HUD.
        Do("Shop Buy5Rage");
        Assert.Equal(0, Lines("Player not set"));
        Assert.Equal("5", Text("Count"));
        Assert.Equal("500", Text("TextRadiationCounter"));
    }

    [Fact]
    public void RageBonusGivesOneRage()
    {
        Start();
        // A spawn probability of 1 makes a rage bonus appear. Within 3 s the count rises from the
        // starting 1 to 2 and no bonus object is left.
        LevelManager.Instance.rageBonusSpawnProbability = 1f;
        Do("wait 3");

        Assert.Equal(2, Data.rageCount);
        Assert.Equal("2", Text("Count"));
        Assert.Equal("+1 RAGE!", Text("CollectLabel"));
        Assert.Equal("RageAdd_Blink", Get<Animator>("RageButton").state);
        Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "RageBonus(Clone)");
    }

    [Fact]
    public void TaskTextShowsTheNextTaskAndCountersTurnGreenAtTheirGoal()
    {
        StartAt(2);
        Do("TaskText CheckNextTask");
        Assert.Equal("Crash 2 Destroys", Text("TasksText"));
        Assert.Equal("TextTaskNew_Show", Get<Animator>("TasksText").state);
        Do("TaskText CheckNextTask");
        Assert.Equal("Crash 2 Destroys", Text("TasksText"));

        Do("hold R", "wait 0.1", "release R", "wait 1.5");
        Assert.Equal("1/2", Text("Counter1Text"));
        // At 1 of 2 the counter stays white. At or past its goal it turns green, and a count can
        // pass its goal, as 8/5 and 4/2 show.
        Assert.Equal(Color.white, Get<UnityEngine.UI.Text>("Counter1Text").color);
        Do("wait 5");
        Assert.Equal("8/5", Text("Counter0Text"));
        Assert.Equal("4/2", Text("Counter1Text"));
        Assert.Equal(Color.green, Get<UnityEngine.UI.Text>("Counter0Text").color);
        Assert.Equal(Color.green, Get<UnityEngine.UI.Text>("Counter1Text").color);
    }

    [Fact]
    public void TasksDoneIgnoresDestroys()
    {
        StartAt(2);
        // On this level the goals are 5 buildings and 2 destroys. Four buildings are not enough
        // and the fifth is, although destroys stay at 0.
        for (int i = 0; i < 4; i++) LevelManager.Instance.OnCrashed(LevelTaskType.Buildings);
        Assert.False(LevelManager.Instance.IsLevelTasksDone());
        LevelManager.Instance.OnCrashed(LevelTaskType.Buildings);
        Assert.True(LevelManager.Instance.IsLevelTasksDone());
    }

    [Fact]
    public void TimeUpWithTasksDoneWinsUnlocksAndContinues()
    {
        Start();
        // Rage plus 38.1 s does not end the level, but 40.1 s does, so time runs out between the
        // two. With the task done, the level is won.
        Do("hold R", "wait 0.1", "release R", "wait 38");
        Assert.False(Active("Win"));

        Do("wait 2");
        Assert.True(Active("Win"));
        Assert.False(Active("Lose"));

        Do("Win OnContinue", "wait 1");
        Assert.Equal("City2", Engine.sceneName);
        Assert.Contains("{\"unlocked\":true,\"freeplay\":false},{\"unlocked\":true", SaveFile);
    }

    [Fact]
    public void TimeUpWithTasksUndoneLosesAndRestartReloads()
    {
        Start();
        Do("hold LeftArrow", "wait 40");
        Assert.True(Active("Lose"));
        Assert.False(Active("Win"));
        Assert.False(Data.levelData[1].unlocked);

        Do("Lose LevelRestart", "wait 1");
        Assert.Equal("City1", Engine.sceneName);
        Assert.False(Active("Lose"));
    }

    [Fact]
    public void PauseStopsTheGameAndContinuePastTheLastLevelGoesToTheMap()
    {
        StartAt(3);
        Do("Pause OnInit");
        float z = Monster.z;
        Do("wait 0.5");
        Assert.Equal(z, Monster.z);

        LevelManager.Instance.UnlockNextLevel();
        Do("Pause OnContinue", "wait 1");
        Assert.Equal("MenuMap", Engine.sceneName);
        Assert.Equal(1, Lines("No more levels, last one is 2"));
    }

    [Fact]
    public void LevelMenuButtonSavesAndGoesToTheMap()
    {
        StartAt(1);
        Data.coinCount = 4321;
        Do("Pause OnInit", "Pause LevelEnd", "wait 0.1");
        Assert.Equal("MenuMap", Engine.sceneName);
        Assert.Contains("\"coinCount\":4321", SaveFile);
    }

    [Fact]
    public void AutopilotSteersToBuildingsInItsNearRangeRowAfterRow()
    {
        Start(ai: true);
        Do("wait 10");

        Assert.Equal(1, Lines("New target:Building_0_1"));
        Assert.Equal(1, Lines("New target:Building_0_0"));
        Assert.False(Alive("Building_0_1"));
        Assert.False(Alive("Building_0_0"));

        Do("wait 20");
        Assert.False(Alive("Building_1_0"));
        // By 30 s it has cleared row 1 and picked one building of row 2, matched by prefix only,
        // while staying within 5 of the street's centre line.
        Assert.Equal(1, Lines("New target:Building_2_"));
        Assert.True(Math.Abs(Monster.x) < 5f);
    }

    [Fact]
    public void LaserTurretShootsBuildingsBesideTheStreet()
    {
        StartAt(3);
        Do("wait 3");

        // The turret's explosions bring down the buildings on both sides while the monster stays
        // within 1 of x = 0, so the monster did not smash them itself.
        Assert.Contains(Engine.SceneObjects(), go => go.name == "Explosion(Clone)");
        Assert.False(Alive("Building_0_0"));
        Assert.False(Alive("Building_0_2"));
        Assert.True(Monster.x > -1f && Monster.x < 1f);
    }
}
