/*
 * Builds the loading and map scenes in code and holds the helpers the level builder shares: each
 * helper creates a named GameObject, optionally parented at its parent's origin, and adds
 * components or text. Loading creates the managers with their level table and sound list, plus IAP
 * and AdManager, then the loader UI; Map creates its windows first, so the map screen, level
 * buttons, shop and IAP listener can be wired to them. levelNames names both the scenes Host
 * registers and the levels in the table.
 */
using System;
using PritaLor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as Unity would load them from their scene files: every object named,
/// every field that the scripts read wired.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Entry i is scene i and level i's name; Host registers one scene per entry and Map makes one
    /// button per entry, so a new name needs a matching entry in the level table.
    /// </summary>
    public static readonly string[] levelNames = { "City1", "City2", "City3" };

    public static void Loading()
    {
        // Built first, so the managers wake and start before the loading UI.
        GameObject managers = new GameObject("GameManager", typeof(GameManager), typeof(PersistentDataManager));
        LevelManager levelManager = managers.AddComponent<LevelManager>();
        // Starting coins 1000 and rage 1; a probability of 0.3 means 30%.
        levelManager.initialCoinCount = 1000;
        levelManager.initialRageCount = 1;
        levelManager.rageBonusSpawnProbability = 0.3f;
        // Level index 1 is the night level with two tasks, 5 Buildings and 2 Destroys; the 2
        // Destroys come from the 12 marked buildings LevelScene places in that level.
        levelManager.levels = new[]
        {
            NewLevel(0, DayNightTime.Day, 40, Task(LevelTaskType.Buildings, 4)),
            NewLevel(1, DayNightTime.Night, 60, Task(LevelTaskType.Buildings, 5), Task(LevelTaskType.Destroys, 2)),
            NewLevel(2, DayNightTime.Day, 60, Task(LevelTaskType.Buildings, 8)),
        };

        // Names are what the scripts ask for, e.g. Building_Destroy, which LevelScene sets on each
        // building; music has both fluctuations at 0.
        managers.AddComponent<SoundManager>().sounds = new[]
        {
            NewSound("music", 0f, 0f),
            NewSound("Click", 0f, 0.05f),
            NewSound("Godzilla_Rage", 0.1f, 0.1f),
            NewSound("RageCollected", 0.1f, 0.05f),
            NewSound("Building_Crash0", 0.2f, 0.1f),
            NewSound("Building_Crash1", 0.2f, 0.1f),
            NewSound("Godzilla_Footstep0", 0.1f, 0.05f),
            NewSound("Godzilla_Footstep1", 0.1f, 0.05f),
            NewSound("Building_Destroy", 0.2f, 0.1f),
        };
        managers.AddComponent<IAP>();
        managers.AddComponent<AdManager>();

        LevelLoader loader = Add<LevelLoader>("LevelLoader");
        loader.progressBar = Add<Slider>("ProgressBar", loader.gameObject);
        loader.loadingText = Label("LoadingText", loader.gameObject, "Loading...");
        // Created with a RectTransform so the transform can be cast; GodziGlow is built the same
        // way.
        loader.godzi = (RectTransform)Make("Godzi", loader.gameObject, typeof(RectTransform)).transform;
        loader.godziGlow = (RectTransform)Make("GodziGlow", loader.gameObject, typeof(RectTransform)).transform;
    }

    public static void Map()
    {
        // Host.Show prints this object's anchors.
        Make("SafeArea", null, typeof(RectTransform), typeof(SetCanvasBounds));

        // Only the info label and the coming-soon window start hidden; the play, locked and
        // no-coins windows are left active.
        UIInfoLabel info = Hidden(InfoLabel("InfoLabel"));
        UIWindowPlay windowPlay = Add<UIWindowPlay>("WindowPlay");
        UIWindowLocked windowLocked = Add<UIWindowLocked>("WindowLocked");
        UIWindowNoCoins windowNoCoins = Add<UIWindowNoCoins>("WindowNoCoins");
        UIBaseWindow windowComingSoon = Hidden(Add<UIBaseWindow>("WindowComingSoon"));

        UIMapScreen map = Add<UIMapScreen>("MapScreen");
        map.gameCashText = Label("CashText", map.gameObject, "");
        map.windowPlay = windowPlay;
        map.windowLocked = windowLocked;
        map.windowNoCoins = windowNoCoins;
        // The map's shop shares the no-coins window and the info label.
        map.windowShop = Shop<UIShopScreen>(windowNoCoins, info);
        map.levelButtons = new UILevelButtonWidget[levelNames.Length];
        for (int i = 0; i < levelNames.Length; i++)
        {
            // Buttons are named Level1 to Level3 with a 1-based levelId, while the array is
            // 0-based: Level2 has levelId 2 at levelButtons[1].
            string name = "Level" + (i + 1);
            UILevelButtonWidget button = Add<UILevelButtonWidget>(name, map.gameObject);
            button.levelId = i + 1;
            button.btnPlay = button.gameObject.AddComponent<Button>();
            button.textId = Label(name + "Text", button.gameObject, "");
            // The lock is a Text "Locked" with an Image added, so Show prints Locked while it is
            // active.
            button.imgLock = Label(name + "Lock", button.gameObject, "Locked").gameObject;
            button.imgLock.AddComponent<Image>();
            button.windowPlay = windowPlay;
            button.windowLocked = windowLocked;
            map.levelButtons[i] = button;
        }

        UIIAPListener listener = Add<UIIAPListener>("IAPListener");
        listener.windowInfo = info;
        // The listener writes to the map's own cash text.
        listener.gameCashText = map.gameCashText;

        GameObject scroller = Make("Scroller", null, typeof(ScrollRect));
        ContentScrollerWidget scrollerWidget = scroller.AddComponent<ContentScrollerWidget>();
        scrollerWidget.gridScrollLeft = Make("ScrollLeft", scroller, typeof(Button));
        scrollerWidget.gridScrollRight = Make("ScrollRight", scroller, typeof(Button));

        Add<UIComingSoonButtonWidget>("ComingSoonButton").windowComingSoon = windowComingSoon;

        CheatModeEnabler cheat = Add<CheatModeEnabler>("CheatModeEnabler");
        cheat.cheatButton = Label("CheatButton", cheat.gameObject, "+5000").gameObject;
        cheat.cheatButton.AddComponent<Button>();
        // The cheat button starts inactive, so Show leaves it out until it is activated.
        cheat.cheatButton.SetActive(false);
    }

    // The map's and the level's shop: a rage tab and a cash tab with the store's packs.
    static T Shop<T>(UIWindowNoCoins windowNoCoins, UIInfoLabel info) where T : UIShopScreen
    {
        // The shop object is named Shop in both scenes, so a tap such as "Shop ChangeTab 1" works
        // in either.
        T shop = Add<T>("Shop");
        shop.windowNoCoins = windowNoCoins;
        shop.windowInfo = info;
        shop.tabSelector = shop.gameObject.AddComponent<UITabSelectorWidget>();
        GameObject rageTab = Make("RageTab", shop.gameObject);
        GameObject cashTab = Make("CashTab", shop.gameObject);
        // Tabs are ordered rage then cash, so ChangeTab(1) shows only the cash tab.
        shop.tabSelector.tabs = new[] { rageTab, cashTab };
        shop.starterBundle = Make("StarterBundle", cashTab);
        shop.priceStarter = Label("PriceStarter", shop.starterBundle, "-");
        shop.buttonCashLeft = Make("CashLeft", cashTab, typeof(Button));
        shop.buttonCashRight = Make("CashRight", cashTab, typeof(Button));
        shop.price500 = Label("Price500", cashTab, "-");
        shop.price2000 = Label("Price2000", cashTab, "-");
        shop.price5000 = Label("Price5000", cashTab, "-");
        return shop;
    }

    static UIInfoLabel InfoLabel(string name)
    {
        UIInfoLabel label = Add<UIInfoLabel>(name);
        label.infoText = label.gameObject.AddComponent<Text>();
        return label;
    }

    static Level NewLevel(int index, DayNightTime dayTime, int levelTime, params LevelTask[] tasks)
    {
        // Only index 0 starts unlocked; index must be 0 to 2, as it reads levelNames.
        return new Level { name = levelNames[index], unlocked = index == 0, dayTime = dayTime, levelTime = levelTime, tasks = tasks };
    }

    static LevelTask Task(LevelTaskType type, int count)
    {
        return new LevelTask { type = type, count = count };
    }

    static Sound NewSound(string name, float volumeFluctuation, float pitchFluctuation)
    {
        // Each sound gets an AudioClip with its own name.
        return new Sound
        {
            name = name,
            clip = new AudioClip { name = name },
            volumeFluctuation = volumeFluctuation,
            pitchFluctuation = pitchFluctuation,
        };
    }

    // A new object at its parent's place.
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // Unity's SetParent keeps world position by default, so localPosition is reset to land
            // the object exactly at its parent's place.
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        // Each call creates a new object for the one component.
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static T Hidden<T>(T component) where T : Component
    {
        // Returns the same component, so calls nest, as in Hidden(InfoLabel(...)).
        component.gameObject.SetActive(false);
        return component;
    }
}
