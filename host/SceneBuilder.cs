/*
 * Builds the scene in the order the game needs it. The first part builds the prefabs: characters,
 * the Cain template, obstacles, bonuses, decoration, the worlds and the potion item. The second
 * part builds the live controllers in the order their Awake and Start run, and then wires the
 * prefabs into the environment, bonus controller and shop. BuildUi then receives these controllers
 * and the GUI camera. Level-editor objects come after that, and developer test objects come last.
 * All worlds share the same obstacle, bonus and decoration lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that the engine would load: the objects, prefabs, menus, buttons and inspector
/// values that the game's scripts read, wired as the scene wires them. The start registers Build
/// with the engine, which calls it again on every scene reload.
/// </summary>
public static partial class SceneBuilder
{
    public static void Build()
    {
        // Prefabs: templates the game instantiates.
        GameObject soundController = SoundControllerPrefab();
        List<GameObject> characters = ListOf(
            Character("Lil", CharacterTypes.Lil, "girl_pelvis", true),
            Character("Fat", CharacterTypes.Fat, "tolstij:girl_pelvis", false),
            Character("Mazo", CharacterTypes.Mazo, "mazo_low_skined_ragdoll:Mazo_mdl:girl_pelvis", false));
        GameObject cainPrefab = Prefab(Cain());
        GameObject worm;
        // The worm comes back through the out parameter because its level is built from the
        // obstacle list; it can only get that level after the level exists.
        List<GameObject> obstacles = Obstacles(out worm);
        List<GameObject> bonuses = Bonuses();
        List<GameObject> decoration = Decoration();
        LevelPrefab wurmLevel = World("WurmSublocation", WorldTypes.Wurm, "Wurm", obstacles, bonuses, decoration);
        worm.GetComponent<WurmObstacle>().WurmLevelPrefab = wurmLevel;
        // The Wurm sub-level also goes into the worlds list, so the environment holds it among its
        // level prefabs.
        List<LevelPrefab> worlds = ListOf(
            World("FireHell", WorldTypes.FireHell, "Main", obstacles, bonuses, decoration),
            World("TechnoHell", WorldTypes.TechnoHell, "Main", obstacles, bonuses, decoration),
            World("Jungle", WorldTypes.Jungle, "Main", obstacles, bonuses, decoration),
            World("Angel", WorldTypes.Angel, "Main", obstacles, bonuses, decoration),
            World("FireHellBoss", WorldTypes.FireHellBoss, "Boss", obstacles, bonuses, decoration),
            World("TehnoHellBoss", WorldTypes.TehnoHellBoss, "Boss", obstacles, bonuses, decoration),
            World("JungleHellBoss", WorldTypes.JungleHellBoss, "Boss", obstacles, bonuses, decoration),
            wurmLevel);
        GameObject potion = Go("Potion", null);
        potion.AddComponent<Item>().Price = 30;
        Draw(potion, 1, 1);
        // The potion's Item is handed to BuildUi below as the shop's purchasable item.
        Prefab(potion);

        // Live objects, in the order their Awake and Start run.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // GameFlowController.Awake finds this object with FindObjectOfType, so it has to exist
        // before that controller is added.
        PlayerController plc = Go("PlayerController", null).AddComponent<PlayerController>();
        plc.SoundController = soundController;
        plc.PlayerInfo.Inventory = new Inventory();
        EventController ev = Go("EventController", null).AddComponent<EventController>();

        // Cain() is called a second time for the live copy; env.Cage takes this copy's "Cage"
        // child, while env.Cain keeps the prefab from above.
        GameObject cain = Cain();
        GameObject cageEnvironment = Go("CageEnvironment", null, new Vector3(0, 3, 1));
        Draw(Go("Platform", cageEnvironment.transform, new Vector3(0, -6, 0)), 8, 1);

        GameObject envObject = Go("Enviroment", null);
        EnviromentController env = envObject.AddComponent<EnviromentController>();
        ObjectPositionLinker linker = envObject.AddComponent<ObjectPositionLinker>();
        linker.isFollowX = linker.isFollowY = true;
        // HyperConnector.Init picks this environment as ENV because IsMainEnviroment is set.
        env.IsMainEnviroment = true;
        env.EnviromentTransform = envObject.transform;
        env.LevelPrefabs = worlds;
        env.Characters = characters;
        env.Cain = cainPrefab;
        env.Cage = cain.transform.Find("Cage").gameObject;
        env.CageEnvironment = cageEnvironment;
        // The camera is a child of the environment, so it moves with it.
        GameObject mainCamera = Go("Main Camera", envObject.transform, new Vector3(0, 0, -14.18f));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>().orthographicSize = 10;
        mainCamera.AddComponent<CameraTremor>();
        Box(mainCamera, new Vector3(4, 4, 1), false).enabled = false;

        // The GUI camera sits at x 1000, far from the world, and is passed to BuildUi.
        GameObject guiCameraObject = Go("GUICamera", null, new Vector3(1000, 0, -10));
        Camera guiCamera = guiCameraObject.AddComponent<Camera>();

        BonusController bc = Go("BonusController", null).AddComponent<BonusController>();
        bc.CagePrefab = BonusForm("CageBonus", BonusTypes.Cage);
        bc.BubblePrefab = BonusForm("BubbleBonus", BonusTypes.Bubble);
        bc.ArmorPrefab = BonusForm("ArmorBonus", BonusTypes.Armor);
        // BonusController.Start loads physics params into the cage, bubble and armor prefabs only;
        // the fireball prefab keeps its own.
        bc.FireballPrefab = BonusForm("FireballBonus", BonusTypes.Fireball);

        Shop shop = Go("Shop", null).AddComponent<Shop>();
        shop.BossCrystallCost = 50;
        shop.BottleCost = 40;
        shop.HealthCost = new Vector2[8];
        shop.EnergyCost = new Vector2[8];
        // Index 0 stays the zero vector; level i costs 20 * i, so index 3 is (60, 0) for both
        // health and energy.
        for (int i = 1; i < 8; i++)
            shop.HealthCost[i] = shop.EnergyCost[i] = new Vector2(20 * i, 0);
        foreach (CharacterTypes c in new[] { CharacterTypes.Lil, CharacterTypes.Fat, CharacterTypes.Mazo })
        {
            List<Material> looks = new List<Material>();
            // Lil gets four materials and the others three; the fourth is the hat for Lil's first
            // outfit.
            for (int i = 0; i < (c == CharacterTypes.Lil ? 4 : 3); i++)
                looks.Add(new Material(Shader.Find("Diffuse")) { name = c + " outfit " + i });
            shop.Feature.Add(new Feature { Char = c, Cost = new[] { 30, 60, 90 }, FeatureRepresentation = looks.ToArray() });
        }

        GameFlowController gfc = Go("GameFlowController", null).AddComponent<GameFlowController>();
        Go("GoogleAnalytics", null).AddComponent<GoogleAnalyticsV3>();
        Purchaser purchaser = Go("Purchaser", null).AddComponent<Purchaser>();
        OKController ok = Go("OKController", null).AddComponent<OKController>();

        BuildUi(plc, ev, env, bc, shop, gfc, purchaser, ok, guiCamera, potion.GetComponent<Item>());

        // Both components go on one object because Draggbale reads
        // LC.GetComponent<WallsDraw>().isDraw.
        GameObject levelCreator = Go("LevelCreator", null);
        levelCreator.AddComponent<LevelCreator>();
        levelCreator.AddComponent<WallsDraw>();
        Go("AchivmentController", null).AddComponent<AchivmentController>();

        // Developer objects.
        Go("MeshCreator", null).AddComponent<MeshCreator>();
        GameObject tentacle = Go("Tentacle", null, new Vector3(50, 0, 0));
        tentacle.AddComponent<Animator>();
        tentacle.AddComponent<TentacleTest>();
        // The three pieces hang one unit apart below the tentacle, and each has a one-triangle
        // mesh whose bounds are recalculated after its vertices are set.
        for (int i = 0; i < 3; i++)
        {
            GameObject piece = Go("TentaclePiece" + i, tentacle.transform, new Vector3(0, -i, 0));
            Mesh mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up } };
            mesh.RecalculateBounds();
            piece.AddComponent<MeshFilter>().mesh = mesh;
            piece.AddComponent<MeshRenderer>();
        }
        Go("ForTestsTwo", null).AddComponent<ForTestsTwo>();
    }
}
