/*
 * Builds one level scene in code from its index: first the prefabs that the scripts clone, then a
 * light, the level controller's day and night colours, a street of 12 rows of 3 buildings and
 * three utilities, the HUD with its windows, and last the monster with its collider, animator,
 * glowing body, following camera and optional laser and autopilot. The index picks the variants:
 * index 1 marks every third row as destroy targets and index 2 arms the monster with a laser. The
 * monster's animator is driven by MonsterStates, which picks the next state from the RageTime,
 * IsAttacking and AttackType parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Rows start at z=4 and are 5 apart, so with 12 rows the last stands at z=59.
    /// </summary>
    const int rows = 12;

    /// <summary>
    /// A level: the street of buildings, the monster at the origin running along +z, the HUD and
    /// the in-game windows, and the prefabs that the scripts clone.
    /// </summary>
    public static void Level(int index)
    {
        // The explosion prefab is made before the laser shot, which stores it in its explosion
        // field.
        GameObject explosion = Engine.MakePrefab(new GameObject("Explosion"));
        // The radiation bonus has no script, only a trigger sphere; the rage bonus gets a
        // RageBonusCollector and a sphere of radius 0.5 that is not set as a trigger.
        GameObject radiationBonus = Engine.MakePrefab(new GameObject("RadiationBonus", typeof(SphereCollider)));
        radiationBonus.GetComponent<SphereCollider>().isTrigger = true;
        GameObject rageBonus = Engine.MakePrefab(new GameObject("RageBonus", typeof(RageBonusCollector), typeof(SphereCollider)));
        rageBonus.GetComponent<SphereCollider>().radius = 0.5f;
        GameObject laserShot = Engine.MakePrefab(new GameObject("LaserShot", typeof(LaserShotMover), typeof(SphereCollider), typeof(Rigidbody)));
        laserShot.GetComponent<LaserShotMover>().explosion = explosion;
        laserShot.GetComponent<SphereCollider>().isTrigger = true;
        // The laser shot is a trigger of radius 0.2 with a Rigidbody and a LaserShotMover.
        laserShot.GetComponent<SphereCollider>().radius = 0.2f;

        Make("Light", null, typeof(Light));

        LevelController levelController = Add<LevelController>("LevelController");
        // Day and night light, night fog and night ambient colours handed to the level controller.
        levelController.dayLightColor = new Color(1f, 0.95f, 0.85f);
        levelController.nightLightColor = new Color(0.45f, 0.5f, 0.9f);
        levelController.nightFogColor = new Color(0.05f, 0.05f, 0.15f);
        levelController.nightAmbientColor = new Color(0.2f, 0.2f, 0.35f);

        // Rows across the street, every 5 units; the middle one stands in the monster's way.
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                // Only index 1 gets destroy targets: rows 1, 4, 7 and 10, three buildings each, 12
                // in all, while that level's task in Scenes.Loading asks for 2.
                bool destroys = index == 1 && row % 3 == 1;
                // Columns sit at x = -3, 0 and 3; rows 2, 5, 8 and 11 get 2 hit points, the rest
                // 1, so Building_2_1 stands at (0, 0, 14) with 2 hit points.
                Building("Building_" + row + "_" + column, new Vector3(3 * column - 3, 0, 4 + 5 * row), row % 3 == 2 ? 2 : 1, destroys);
            }
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject utility = Make("Utility" + i, null, typeof(SphereCollider), typeof(UtilityController));
            utility.tag = "Utility";
            // Utilities stand on the centre line at z = 16.5, 31.5 and 46.5, each midway between
            // two building rows (14 and 19, 29 and 34, 44 and 49).
            utility.transform.position = new Vector3(0, 0, 16.5f + 15 * i);
            utility.GetComponent<SphereCollider>().center = new Vector3(0, 0.5f, 0);
        }

        // The HUD is built before the monster, because the monster's collider script is handed the
        // HUD controller below.
        UIIngameController hud = Hud();

        GameObject monster = new GameObject("Godzilla");
        monster.tag = "Godzilla";
        monster.AddComponent<PlayerUserControl>();
        // Only PlayerUserControl has been added, yet the CapsuleCollider, Animator and
        // PlayerColliderScript are read back with GetComponent, so these lines rely on that
        // component bringing the others along.
        CapsuleCollider capsule = monster.GetComponent<CapsuleCollider>();
        // Radius 0.5, height 2 and centre 1 up make the capsule span y 0 to 2 above the monster's
        // feet.
        capsule.radius = 0.5f;
        capsule.height = 2;
        capsule.center = new Vector3(0, 1, 0);
        Animator animator = monster.GetComponent<Animator>();
        animator.behaviours.Add(new PlayerCombat());
        // The controller is the MonsterStates method itself, given this Animator when it runs.
        animator.controller = MonsterStates;
        PlayerColliderScript colliderScript = monster.GetComponent<PlayerColliderScript>();
        colliderScript.uiController = hud;
        colliderScript.radiationBonusPrefab = radiationBonus;
        colliderScript.rageBonusPrefab = rageBonus;

        Material skin = new Material();
        // The starting emission (1, 0.3, 0.1) is what Host.Show prints as the glow; the material
        // goes on a child named Body, which GetComponentInChildren finds.
        skin.SetColor("_EmissionColor", new Color(1f, 0.3f, 0.1f));
        Add<SkinnedMeshRenderer>("Body", monster).material = skin;
        monster.AddComponent<PlayerRageEmission>();

        // The camera follows the monster, behind and above it.
        GameObject camera = Make("MainCamera", monster, typeof(Camera));
        camera.tag = "MainCamera";
        // Set as a local offset, so the camera keeps 6 above and 10 behind the monster as it runs
        // along +z.
        camera.transform.localPosition = new Vector3(0, 6, -10);

        // Only the third level (index 2) gets the laser, mounted 2 units up, with the shot prefab
        // to fire.
        if (index == 2)
        {
            TurboLaser laser = Add<TurboLaser>("TurboLaser", monster);
            laser.shot = laserShot;
            laser.transform.localPosition = new Vector3(0, 2, 0);
        }
        // Two sensing spheres of radius 4 and 12 come with the autopilot.
        if (Host.ai)
        {
            monster.AddComponent<PlayerAIControl>();
            Sense("AINear", monster, 4);
            Sense("AIFar", monster, 12);
        }
    }

    static void Building(string name, Vector3 position, float hitPoints, bool destroys)
    {
        // The box is 2x2x2 and centred 1 up, so its base sits at ground level; hitPoints arrives
        // as a float from the int 1 or 2 passed above.
        GameObject building = Make(name, null, typeof(BoxCollider));
        building.tag = "Building";
        building.transform.position = position;
        BoxCollider box = building.GetComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(2, 2, 2);

        BuildingController controller = building.AddComponent<BuildingController>();
        controller.hitPoints = hitPoints;
        // Without destroys, objectType keeps whatever BuildingController starts it at.
        if (destroys)
            controller.objectType = LevelTaskType.Destroys;
        controller.destroySound = "Building_Destroy";
        controller.lights = Make("Lights", building);

        GameObject mesh = Make("Mesh", building, typeof(MeshRenderer));
        mesh.GetComponent<MeshRenderer>().materials = new[] { new Material() };
        GameObject broken = Make("Broken", building);
        Make("Piece0", broken, typeof(Rigidbody));
        Make("Piece1", broken, typeof(Rigidbody));
        // One part with hpTrigger 0, pairing the intact mesh with the broken object holding two
        // rigidbody pieces and an FX object.
        controller.buildingParts = new[]
        {
            new BuildingStruct { buildingMesh = mesh, brokenMesh = broken, buildingFX = Make("FX", building), hpTrigger = 0 },
        };
    }

    // One of the autopilot's ranges.
    static void Sense(string name, GameObject monster, float radius)
    {
        GameObject sense = Make(name, monster, typeof(SphereCollider));
        sense.GetComponent<SphereCollider>().isTrigger = true;
        // The range goes to AICollider; the SphereCollider's own radius is left as created.
        sense.AddComponent<AICollider>().radius = radius;
    }

    static UIIngameController Hud()
    {
        // HUD controls are built as children of the HUD object and wired into its fields;
        // coinsText is one Text shared by the HUD, the shop and the IAP listener, so all three
        // write the same label.
        UIIngameController hud = Add<UIIngameController>("HUD");
        GameObject rageButton = Make("RageButton", hud.gameObject, typeof(Button), typeof(Animator));
        // The rage count label sits in a RageFrame child of the button and starts as "+".
        Label("Count", Make("RageFrame", rageButton), "+");
        hud.rageButton = rageButton.GetComponent<Button>();
        hud.coinsText = Label("TextRadiationCounter", hud.gameObject, "");
        hud.scoreText = Label("GameScoreText", hud.gameObject, "Score: 0");
        hud.fpsCounter = Label("FramerateCounter", hud.gameObject, "30 FPS").gameObject;
        hud.leftButton = Make("LeftButton", hud.gameObject, typeof(Button), typeof(Animator));
        hud.rightButton = Make("RightButton", hud.gameObject, typeof(Button), typeof(Animator));

        UILevelTaskText tasks = Add<UILevelTaskText>("TaskText");
        tasks.txt = tasks.gameObject.AddComponent<Text>();
        tasks.tasksText = Label("TasksText", tasks.gameObject, "");
        tasks.tasksText.gameObject.AddComponent<Animator>();
        // Two counter widgets, each with an image, a text and an animator.
        tasks.counters = new BuildingsCounterWidget[2];
        for (int i = 0; i < tasks.counters.Length; i++)
        {
            BuildingsCounterWidget counter = Add<BuildingsCounterWidget>("Counter" + i, tasks.gameObject);
            counter.imgTask = Add<Image>("Counter" + i + "Image", counter.gameObject);
            counter.raizedCounter = Label("Counter" + i + "Text", counter.gameObject, "");
            counter.anim = counter.gameObject.AddComponent<Animator>();
            tasks.counters[i] = counter;
        }
        // Sprite order follows LevelTaskType, so a task type's numeric value indexes its sprite:
        // Destroys is 2, the "Destroys" sprite.
        tasks.taskImages = new[] { new Sprite { name = "None" }, new Sprite { name = "Buildings" }, new Sprite { name = "Destroys" } };

        // Hidden deactivates each window once built, so all start closed; CollectLabel is both the
        // HUD's collect window and the shop's and listener's info window.
        UIInfoLabel collect = Hidden(InfoLabel("CollectLabel"));
        hud.windowCollect = collect;
        // The no-coins window is built and hidden first, so it can be handed to the shop, which is
        // then hidden too.
        UIIngameShop shop = Hidden(Shop<UIIngameShop>(Hidden(Add<UIWindowNoCoins>("WindowNoCoins")), collect));
        shop.coinsText = hud.coinsText;
        hud.uiShop = shop;
        hud.windowWin = Hidden(EndWindow<UIIngameWin>("Win", "Level complete!"));
        hud.windowLose = Hidden(EndWindow<UIIngameLose>("Lose", "Level failed"));
        Hidden(EndWindow<UIIngamePause>("Pause", "Pause"));

        UIIAPListener listener = Add<UIIAPListener>("IAPListener");
        listener.windowInfo = collect;
        listener.gameCashText = hud.coinsText;
        return hud;
    }

    static T EndWindow<T>(string name, string label) where T : UIIngameEnd
    {
        // Each end window gets a child Text named after it, e.g. WinText holding "Level
        // complete!".
        T window = Add<T>(name);
        window.labelText = Label(name + "Text", window.gameObject, label);
        return window;
    }

    /// <summary>
    /// The monster's state machine: UltimateRunLoop while raging, else the attack of AttackType
    /// while attacking (entered again once an attack has played), else WalkLoop.
    /// </summary>
    static void MonsterStates(Animator animator)
    {
        // Rage wins over attacking: RageTime above 0 selects UltimateRunLoop even while
        // IsAttacking is true.
        string next = "WalkLoop";
        if (animator.GetFloat("RageTime") > 0)
        {
            next = "UltimateRunLoop";
        }
        else if (animator.GetBool("IsAttacking"))
        {
            // An attack plays when the current state is not an Attack one, or again after
            // stateTime 0.5 in it: with AttackType 2, Attack2 at 0.3 is left alone and at 0.5 is
            // played anew.
            bool attacking = animator.state != null && animator.state.StartsWith("Attack");
            if (!attacking || animator.stateTime >= 0.5f)
                animator.Play("Attack" + animator.GetInteger("AttackType"));
            // Returning here keeps WalkLoop from replacing an attack in progress.
            return;
        }
        // Play is called only when the state differs, so a running state is not played again each
        // time this runs.
        if (animator.state != next)
            animator.Play(next);
    }
}
