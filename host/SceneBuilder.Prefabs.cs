/*
 * Builds the gameplay prefabs from the Parts helpers: the sound controller, characters, the chain
 * and cage, every obstacle kind, bonuses, decoration, per-world LevelPrefabs and bonus forms. Most
 * builders lay out a small hierarchy of children, then cross-link components by assigning fields
 * that point at siblings or children. Obstacles, Bonuses and Decoration produce lists that World
 * copies into each LevelPrefab, so they are meant to be built first. Every object gets blank art
 * from Draw or Art and a BoxCollider sized to match.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs of the scene: sounds, characters, the cage, obstacles, bonuses, decoration, the
/// worlds' level prefabs and the bonus forms.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// Each name here becomes both a child object and the clip name in SoundControllerPrefab, one
    /// SoundsRandomly entry per name.
    /// </summary>
    private static readonly string[] SoundNames = {
        "achive_get", "click_common", "result", "buy_health", "coins_when_buy", "buy_energy", "coins_when_big_buy",
        "buy_cloth", "click_glass_buy", "buy_full_and_take_crystal", "iron_bridge2", "death_from_wheel", "Hammer fall",
        "hits", "take_heart", "press_start", "heath_botl_use", "tube", "rake_open", "irons", "woods", "trees",
        "cage_damage", "Electric Ball", "damage_startfire", "damage_blade", "saw", "piki", "damage_tesla", "crush", "death" };

    private static GameObject SoundControllerPrefab()
    {
        GameObject go = Go("SoundController", null);
        SoundController sc = go.AddComponent<SoundController>();
        foreach (string n in SoundNames)
            sc.Sounds.Add(new SoundsRandomly { Name = n, Sounds = ListOf(Sound(Go(n, go.transform), n)) });
        sc.MenuMusic = Sound(Go("MenuMusic", go.transform), "menu_theme", 60);
        sc.GameMusic = Sound(Go("GameMusic", go.transform), "game_theme", 60);
        // Only the two music sources loop; the 31 effect sources keep the default.
        sc.MenuMusic.loop = sc.GameMusic.loop = true;
        return Prefab(go);
    }

    private static GameObject Character(string name, CharacterTypes type, string pelvisName, bool hat)
    {
        GameObject root = Go(name, null);
        CharacterController_ cc = root.AddComponent<CharacterController_>();
        root.AddComponent<Animator>();
        GameObject pelvis = Go(pelvisName, root.transform);
        // The Player tag and all physics sit on the pelvis child, not on the root that carries
        // CharacterController_.
        pelvis.tag = "Player";
        Rigidbody rb = pelvis.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        // A kinematic body frozen in Z and in rotation keeps the character in the XY plane.
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Box(pelvis, new Vector3(1, 2, 1), false);
        pelvis.AddComponent<BodyPart>().Part = BodyParts.Body;
        cc.CharacterType = type;
        // One Rigidbody fills all three fields, so the controller reads and drives the same body
        // through each.
        cc.ControllRigidbody = cc._rigb = cc.ConstrainsRigidbody = rb;
        cc.PhysicalController = pelvis.AddComponent<PhysicalController>();
        cc.FeaturePlaced = new Renderer[] { Go(name + " body", root.transform).AddComponent<SkinnedMeshRenderer>() };
        // Only characters built with hat set get a Hat renderer; otherwise the field is left
        // unassigned.
        if (hat) cc.Hat = Go(name + " hat", root.transform).AddComponent<SkinnedMeshRenderer>();
        return Prefab(root);
    }

    /// <summary>The chain with the cage that holds the character; the cage carries the HingeJoint.</summary>
    private static GameObject Cain()
    {
        // Cain sits 3 units up and the cage 3 below it, so with no parent the cage ends at world y
        // 0 while the 6-unit chain spans 0 to 6. Unlike the other builders, this returns the
        // object itself without passing it to Prefab.
        GameObject cain = Go("Cain", null, new Vector3(0, 3, 0));
        Draw(Go("Chain", cain.transform), 0.3f, 6);
        GameObject cage = Go("Cage", cain.transform, new Vector3(0, -3, 0));
        cage.AddComponent<HingeJoint>();
        Draw(cage, 3, 4);
        cage.AddComponent<CageRotation>();
        return cain;
    }

    /// <summary>
    /// The sprite takes only size.x and size.y, while the collider uses the full size; trigger
    /// feeds both the collider and StaticObstacle.isTrigger. The result is not passed to Prefab
    /// here; Obstacles does that for its whole list at the end.
    /// </summary>
    private static GameObject Damaging(string name, DamageTypes type, int damadge, Vector3 size, bool trigger = true)
    {
        GameObject go = Go(name, null);
        Draw(go, size.x, size.y);
        Box(go, size, trigger);
        StaticObstacle o = go.AddComponent<StaticObstacle>();
        o.TypesDamage = type;
        o.Damadge = damadge;
        o.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Builds every obstacle prefab and returns them in a list. The worm is also handed out through
    /// the out parameter, and it is in the list as well.
    /// </summary>
    private static List<GameObject> Obstacles(out GameObject worm)
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(Damaging("Spikes", DamageTypes.Stab, 30, new Vector3(6, 1, 2)));
        list.Add(Damaging("Blade", DamageTypes.Cut, 40, new Vector3(4, 1, 2)));
        list.Add(Damaging("Tesla", DamageTypes.Electric, 30, new Vector3(4, 1, 2)));
        list.Add(Damaging("Acid", DamageTypes.Acid, 20, new Vector3(8, 1, 2)));
        list.Add(Damaging("Press", DamageTypes.Crush, 40, new Vector3(6, 2, 2)));
        // Lava is the one obstacle built with a solid collider instead of a trigger.
        GameObject lava = Damaging("Lava", DamageTypes.Lava, 20, new Vector3(10, 1, 2), false);
        Go("Lava Fire", lava.transform).AddComponent<ParticleSystem>();
        list.Add(lava);

        GameObject saw = Damaging("Saw", DamageTypes.Saw, 30, new Vector3(2, 2, 2));
        RotationController spin = saw.AddComponent<RotationController>();
        Sound(saw, "saw_loop", 2);
        saw.AddComponent<SoundOn>();
        // ObjectDisabler gets the saw's own rotation, renderer and collider in its lists. Those
        // lists must exist when the component is added.
        ObjectDisabler sawDisabler = saw.AddComponent<ObjectDisabler>();
        sawDisabler.DefendingSprite = saw.GetComponent<SpriteRenderer>();
        sawDisabler.Rctrl.Add(spin);
        sawDisabler.Rndrs.Add(saw.GetComponent<SpriteRenderer>());
        sawDisabler.Cldrs.Add(saw.GetComponent<Collider>());
        list.Add(saw);

        GameObject hammer = Go("Hammer", null);
        Box(hammer, new Vector3(4, 2, 2), true);
        HammerRotationController rotation = hammer.AddComponent<HammerRotationController>();
        rotation.TargetRotation = new Vector3(0, 0, 90);
        rotation.Koef = 0.05f;
        // PointEnter sits one unit below the head, which is at local y -3.
        rotation.PointEnter = Go("PointEnter", hammer.transform, new Vector3(0, -4, 0));
        GameObject head = Go("HammerHead", hammer.transform, new Vector3(0, -3, 0));
        Draw(head, 2, 2);
        Box(head, new Vector3(2, 2, 2), true);
        head.AddComponent<HammerObstacle>().TypesDamage = DamageTypes.Crush;
        list.Add(hammer);

        GameObject gears = Go("GearWheels", null);
        GearWheel[] wheels = new GearWheel[2];
        for (int i = 0; i < 2; i++)
        {
            // The wheels land at x -1.5 and 1.5; each one's Wheel2 is then set to the other.
            GameObject w = Go("Wheel" + (i + 1), gears.transform, new Vector3(i * 3 - 1.5f, 0, 0));
            Draw(w, 3, 3);
            w.AddComponent<SphereCollider>().isTrigger = true;
            w.AddComponent<Rigidbody>().isKinematic = true;
            wheels[i] = w.AddComponent<GearWheel>();
        }
        wheels[0].Wheel2 = wheels[1].gameObject;
        wheels[1].Wheel2 = wheels[0].gameObject;
        list.Add(gears);

        GameObject turbine = Go("Turbine", null);
        Draw(turbine, 3, 3);
        Box(turbine, new Vector3(3, 3, 2), true);
        turbine.AddComponent<TurbineObstacle>();
        list.Add(turbine);

        GameObject bullet = Go("Bullet", null);
        Draw(bullet, 0.3f, 0.3f);
        bullet.AddComponent<SphereCollider>().radius = 0.15f;
        Rigidbody bulletBody = bullet.AddComponent<Rigidbody>();
        bulletBody.useGravity = false;
        bulletBody.mass = 0.1f;
        bullet.AddComponent<ProjectileObstacle>().Damadge = 20;
        GameObject turret = Go("Turret", null);
        Draw(turret, 1.5f, 1.5f);
        // The bullet becomes a prefab only as the turret's Projectile and is not added to the
        // list.
        turret.AddComponent<ShootingObstacle>().Projectile = Prefab(bullet);
        list.Add(turret);

        GameObject plank = Go("Plank", null);
        Draw(plank, 6, 0.5f);
        Box(plank, new Vector3(6, 0.5f, 2), false);
        plank.AddComponent<ColliderRemover>();
        list.Add(plank);

        GameObject decor = Go("WallDecor", null);
        Box(decor, new Vector3(6, 1, 2), true);
        WallObstacleDecor wall = decor.AddComponent<WallObstacleDecor>();
        wall.obstacleType = ObstaclesTypes.iron;
        wall.TimeBeforeDestroy = 1;
        GameObject sparks = Go("Sparks", decor.transform);
        sparks.AddComponent<ParticleSystem>();
        // The sparks start inactive and are reached only through wall.Effects.
        sparks.SetActive(false);
        wall.Effects = new[] { sparks };
        for (int i = 0; i < 3; i++)
        {
            // Three kinematic, gravity-free pieces are placed at x -2, 0 and 2 across the 6-unit
            // collider.
            GameObject piece = Go("Piece" + i, decor.transform, new Vector3(i * 2 - 2, 0, 0));
            Draw(piece, 2, 1);
            Rigidbody pieceBody = piece.AddComponent<Rigidbody>();
            pieceBody.isKinematic = true;
            pieceBody.useGravity = false;
        }
        list.Add(decor);

        GameObject moving = Go("MovingBlade", null);
        // This blade has the same name as the standalone Blade but 20 damage. It is reparented
        // under MovingBlade, so only its parent is in the list.
        GameObject blade = Damaging("Blade", DamageTypes.Cut, 20, new Vector3(2, 0.5f, 2));
        blade.transform.SetParent(moving.transform, false);
        Rigidbody bladeBody = blade.AddComponent<Rigidbody>();
        bladeBody.useGravity = false;
        MoveRigidBody mover = blade.AddComponent<MoveRigidBody>();
        // StartPos and EndPos are siblings of the blade under MovingBlade, 8 units apart.
        mover.StartPos = Go("StartPos", moving.transform, new Vector3(-4, 0, 0)).transform;
        mover.EndPos = Go("EndPos", moving.transform, new Vector3(4, 0, 0)).transform;
        mover.TargetRotateVelocity = 5;
        mover.RotateForce = 10;
        list.Add(moving);

        GameObject flame = Go("FlameEmitter", null);
        Draw(flame, 1, 1);
        flame.AddComponent<ParticleSystem>();
        EmmitterObstacle emitter = flame.AddComponent<EmmitterObstacle>();
        ObjectDisabler flameDisabler = flame.AddComponent<ObjectDisabler>();
        flameDisabler.DefendingSprite = flame.GetComponent<SpriteRenderer>();
        flameDisabler.Emtrs.Add(emitter);
        list.Add(flame);

        worm = Go("Wurm", null);
        Draw(worm, 6, 6);
        Box(worm, new Vector3(6, 4, 2), true);
        WurmObstacle wurm = worm.AddComponent<WurmObstacle>();
        WurmTrigger pull = worm.AddComponent<WurmTrigger>();
        pull.WurmScript = wurm;
        pull.PointEnter2 = Go("PointEnter2", worm.transform, new Vector3(0, -1, 0));
        wurm.AttackSpeed = 0.1f;
        wurm.UpperJaw = Go("UpperJaw", worm.transform, new Vector3(0, 1, 0)).transform;
        // The upper jaw's collider starts disabled.
        Box(wurm.UpperJaw.gameObject, new Vector3(4, 1, 2), true).enabled = false;
        wurm.LowerJaw = Go("LowerJaw", worm.transform, new Vector3(0, -2, 0)).transform;
        GameObject jaws = Go("Jaws", worm.transform);
        Box(jaws, new Vector3(3, 2, 2), true);
        jaws.AddComponent<WurmCatchDetector>().WurmScript = wurm;
        list.Add(worm);

        GameObject enter = Go("SublevelEnter", null);
        enter.AddComponent<SublevelEnter>().EnterPoint = Go("EnterPoint", enter.transform, new Vector3(0, -1, 0)).transform;
        list.Add(enter);

        GameObject exit = Go("SublevelExit", null);
        Box(exit, new Vector3(12, 2, 2), true);
        exit.AddComponent<SublevelExit>();
        exit.AddComponent<WurmExit>()._glowObject = Go("Glow", exit.transform);
        // Child 0 is Glow, the only child added to the exit so far; adding a child earlier would
        // move the sprite onto it.
        Draw(exit.transform.GetChild(0).gameObject, 4, 4);
        list.Add(exit);

        foreach (TriggerTypes t in new[] { TriggerTypes.Drive, TriggerTypes.Time, TriggerTypes.Crystal })
        {
            // Names come from the enum value, for example TriggerDrive.
            GameObject trigger = Go("Trigger" + t, null);
            Box(trigger, new Vector3(30, 1, 2), true);
            trigger.AddComponent<TTrigger>().Type = t;
            list.Add(trigger);
        }
        // The Prefab results are discarded, so the returned list holds the objects built above.
        foreach (GameObject g in list) Prefab(g);
        return list;
    }

    private static List<GameObject> Bonuses()
    {
        GameObject heart = Go("Heart", null);
        // Only the Hart child has the collider, sprite and component; the Heart root groups it
        // with nothing else, and the coin has a sprite only.
        GameObject hart = Go("Hart", heart.transform);
        Draw(hart, 1, 1);
        Box(hart, new Vector3(1.5f, 1.5f, 2), true);
        Hart h = hart.AddComponent<Hart>();
        h._particles1 = Go("Sparkles", hart.transform).AddComponent<ParticleSystem>();
        h._particles2 = Go("Glitter", hart.transform).AddComponent<ParticleSystem>();
        GameObject coin = Go("Coin", null);
        Draw(coin, 1, 1);
        return ListOf(Prefab(heart), Prefab(coin));
    }

    private static List<GameObject> Decoration()
    {
        GameObject finish = Go("Finish", null);
        Draw(finish, 12, 1);
        GameObject smoke = Go("Smoke", null);
        // Smoke runs for 2 seconds and carries AutoDestroy.
        smoke.AddComponent<ParticleSystem>().duration = 2;
        smoke.AddComponent<AutoDestroy>();
        GameObject glow = Go("Glow", null);
        Draw(glow, 4, 4);
        glow.AddComponent<OpacityController>().OpacityShift = 0.5f;
        GameObject bones = Go("Bones", null);
        Draw(bones, 2, 1);
        return ListOf(Prefab(finish), Prefab(smoke), Prefab(glow), Prefab(bones));
    }

    /// <summary>
    /// Each list is copied, so worlds built from the same lists do not share list instances.
    /// </summary>
    private static LevelPrefab World(string name, WorldTypes type, string path, List<GameObject> obstacles, List<GameObject> bonuses, List<GameObject> decoration)
    {
        LevelPrefab world = Go(name, null).AddComponent<LevelPrefab>();
        world.WorldType = type;
        world.PathToLevels = path;
        world.Background = Art(name + " background", 40, 30);
        world.WallTextures = ListOf(Tex(name + " wall"));
        world.WallConerTexture = Tex(name + " corner");
        world.Obstacles = new List<GameObject>(obstacles);
        world.Bonuses = new List<GameObject>(bonuses);
        world.Decoration = new List<GameObject>(decoration);
        // The Wurm world gets no parallax layers; the others get a slow back layer and a faster
        // rotating front layer. world.ParallaxLayers must already exist on LevelPrefab.
        if (type != WorldTypes.Wurm)
        {
            world.ParallaxLayers.Add(new ParallaxLayerPrefab {
                Speed = 0.5f, PartsOverlapSize = 1, TranspositionTriggerOffsetY = 20, SpriteLayerName = "BackLayer",
                ParallaxLayerSprites = ListOf(Art(name + " rocks", 30, 20)), MusicGroup = new List<GameObject>(),
                ParallaxSideTexture = Tex(name + " side") });
            world.ParallaxLayers.Add(new ParallaxLayerPrefab {
                Rotation = true, Speed = 1.2f, PartsOverlapSize = 15, TranspositionTriggerOffsetY = 0, SpriteLayerName = "FrontLayer",
                ParallaxLayerSprites = ListOf(Art(name + " roots", 25, 15)), MusicGroup = new List<GameObject>() });
        }
        Prefab(world.gameObject);
        return world;
    }

    private static GameObject BonusForm(string name, BonusTypes type)
    {
        // Every bonus form gets the same 5-unit time and the same physics parameters; only name
        // and type differ.
        BonusObject bonus = Go(name, null).AddComponent<BonusObject>();
        bonus.BonusType = type;
        bonus.BonusTime = 5;
        bonus.PhysicsParams = new CharacterPhysicsParams { Mass = 2, Drag = 1, MoveForce = 20 };
        return Prefab(bonus.gameObject);
    }
}
