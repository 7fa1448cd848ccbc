/*
 * Plays Level1 and tests the falling character against spawned obstacles: steering, pausing,
 * parallax tiling, the environment following the character, and the limits on power and bottle. It
 * also covers each damage type with its sound, fatal lava, the hammer ending the run, and
 * obstacles that push, break, give way, shoot or grab. Obstacles come from SceneTests.Spawn,
 * placed relative to the character, and run.Until waits for log lines or state changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Read fresh on every access, so a value taken before a wait can be compared with one taken
    /// after it.
    /// </summary>
    private static Vector3 Position { get { return GameRun.Character.Position; } }

    [Fact]
    public void ARunFallsSteersAndIsHurtAndHealed()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            RotationController saw = SceneTests.Spawn("Saw", Position + new Vector3(20, -70, 0)).GetComponent<RotationController>();
            run.Do("frames 1");
            // The saw is spawned 70 units below and 20 to the side and is still idle one frame
            // later; it must be rotating by the time the "piki" spike sound has played.
            Assert.False(saw.isRotating);
            Assert.True(Position.y < -1);
            Assert.DoesNotContain("text \"0\"", run.Show("ScoreText"));
            run.Until(() => run.Log.Contains("[sound] piki"));
            // The life bar drops to 0.7 after the spike hit and rises to 0.95 after a heart is
            // taken.
            Assert.Contains("fill 0.7 ", run.Show("LifesBar"));
            Assert.True(saw.isRotating);
            run.Until(() => run.Log.Contains("[sound] take_heart"));
            Assert.Contains("fill 0.95 ", run.Show("LifesBar"));
            float x = Position.x;
            run.Do("click LeftButton", "wait 0.3");
            // A left click must carry the character at least half a unit to the left within 0.3
            // seconds.
            Assert.True(Position.x < x - 0.5f);
            Transform blade = SceneTests.Spawn("MovingBlade", Position + Vector3.right * 30).transform.Find("Blade");
            run.Do("frames 2", "click PauseButton");
            float y = Position.y;
            Vector3 bladeAt = blade.position;
            run.Do("wait 1");
            // During the pause, neither the character's height nor the blade's position may change
            // over one second of waiting.
            Assert.Equal(y, Position.y);
            Assert.Equal(bladeAt, blade.position);
            run.Do("click ResumeButton", "wait 0.3");
            Assert.True(Position.y < y);
            run.Do("click RightButton", "click RightButton", "click RightButton", "wait 2");
            // Picks a tile that has already added one neighbour on its right. Its "TO RIGHT" child
            // must sit one renderer width to the right in local space, checked to three decimals.
            ParallaxObjectTiling part = Object.FindObjectsOfType<ParallaxObjectTiling>().First(p => p.addedRight && p.count == 1);
            float size = part.GetComponent<Renderer>().bounds.size.x;
            Assert.Equal(part.transform.InverseTransformPoint(part.transform.position + Vector3.right * size).x, part.transform.Find("TO RIGHT").localPosition.x, 3);
            // Two half turns bring the tile back to its first orientation, and the child must
            // still be found afterwards.
            for (int i = 0; i < 2; i++) { part.transform.Rotate(0, 180, 0); run.Do("frames 2"); }
            Assert.NotNull(part.transform.Find("TO RIGHT"));
            ObjectPositionLinker linker = HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>();
            // With Y following turned off, the environment keeps its height while its x follows
            // the character to one decimal.
            linker.isFollowY = false;
            float envY = linker.transform.position.y;
            run.Do("click LeftButton", "wait 0.3");
            Assert.Equal(envY, linker.transform.position.y);
            Assert.Equal(Position.x, linker.transform.position.x, 1);
        }
    }

    [Fact]
    public void PowerAndBottleWorkOnlyWhileThereIsEnergyOrABottle()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            float y = Position.y;
            // The fall over 30 frames without power is the baseline; with power on, the same 30
            // frames must cover 40 to 60 percent of it, matching a timeScale of 0.5.
            run.Do("frames 30");
            float before = y - Position.y;
            run.Do("click PowerButton");
            y = Position.y;
            run.Do("frames 30");
            Assert.InRange((y - Position.y) / before, 0.4f, 0.6f);
            Assert.Contains("fill 0.5 ", run.Show("EnergyBar"));
            Assert.Equal(0.5f, Time.timeScale);
            // After about three seconds the slowdown ends and timeScale is back to 1.
            run.Do("key Z", "wait 3.1");
            Assert.Equal(1f, Time.timeScale);
            run.Do("key Z", "click PowerButton");
            Assert.Contains("fill 0 ", run.Show("EnergyBar"));
            GameRun.Character.CurrentLifes = 10;
            // With no bottle bought, the bottle button leaves the 10 lives unchanged.
            run.Do("click BottleButton");
            Assert.Equal(10, GameRun.Character.CurrentLifes);
            GameRun.Info.BottleLevel = 2;
            // At bottle level 2, each X press adds 20 lives: 10 becomes 30, then 50.
            run.Do("key X", "key X");
            Assert.Equal(50, GameRun.Character.CurrentLifes);
        }
    }

    [Fact]
    public void EachDamageTypeHurtsWithItsSound()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            // Indexed by the numeric value of each DamageTypes member; a null entry means no sound
            // is checked for that type.
            string[] sounds = { null, "damage_startfire", "damage_blade", "saw", "piki", "damage_tesla", "crush" };
            foreach (DamageTypes type in new[] { DamageTypes.Cut, DamageTypes.Saw, DamageTypes.Electric, DamageTypes.Crush, DamageTypes.Acid })
            {
                // Lives are reset to the maximum before each spawn, so any drop can only come from
                // the new spikes.
                int lifes = GameRun.Character.CurrentLifes = GameRun.Character.MaxLifes;
                GameObject obstacle = SceneTests.Spawn("Spikes", Position + Vector3.down * 2);
                // The damage type is changed on the spawned spikes before the character reaches
                // them, so each pass tests exactly one type.
                obstacle.GetComponent<StaticObstacle>().TypesDamage = type;
                run.Until(() => GameRun.Character.CurrentLifes < lifes, 2);
                if (sounds[(int)type] != null) Assert.Contains("[sound] " + sounds[(int)type], run.Log);
            }
            // At least one of the hits must have logged a 50-point damage line.
            Assert.Contains("Take 50 damage", run.Log);
        }
    }

    [Fact]
    public void LavaKillsAndTheHammerEndsTheRun()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            SceneTests.Spawn("Lava", Position + Vector3.down * 2);
            run.Until(() => run.Log.Contains("[sound] damage_startfire"), 2);
            // Lava takes the lives straight to 0, and the end menu must follow.
            Assert.Equal(0, GameRun.Character.CurrentLifes);
            run.Until(() => HyperConnector.MC.CurrentMenu == HyperConnector.MC.EndMenu, 3);
        }
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            // A Player-tagged object that is not the character is placed on lava 20 units below;
            // the test still expects the character's lives to drop.
            GameObject bar = new GameObject("CageBar") { tag = "Player" };
            bar.AddComponent<BoxCollider>();
            bar.AddComponent<Rigidbody>().useGravity = false;
            SceneTests.Spawn("Lava", Position + Vector3.down * 20);
            bar.transform.position = Position + Vector3.down * 20;
            run.Do("frames 2");
            Assert.True(GameRun.Character.CurrentLifes < GameRun.Character.MaxLifes);
            SceneTests.Spawn("Hammer", Position + Vector3.down * 2);
            run.Until(() => run.Log.Contains("!!!HAMMER SMASH!!!"), 4);
            Assert.Contains("[sound] Hammer fall", run.Log);
            run.Until(() => HyperConnector.MC.CurrentMenu == HyperConnector.MC.EndMenu, 3);
            // The hammer ends the run while the character still has lives left.
            Assert.True(GameRun.Character.CurrentLifes > 0);
        }
    }

    [Fact]
    public void OtherObstaclesPushBreakGiveWayShootAndGrab()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            Rigidbody body = GameRun.Character.ControllRigidbody;
            SceneTests.Spawn("Turbine", Position + Vector3.down * 2);
            run.Until(() => body.velocity.x < -1, 2);
            GameObject wall = SceneTests.Spawn("WallDecor", Position + Vector3.down * 3);
            run.Until(() => run.Log.Contains("[sound] irons"), 2);
            Assert.False(wall.GetComponentInChildren<Rigidbody>().isKinematic);
            GameObject plank = SceneTests.Spawn("Plank", Position + Vector3.down * 3);
            run.Until(() => !plank.GetComponent<Collider>().enabled, 2);
            int lifes = GameRun.Character.CurrentLifes;
            GameObject turret = SceneTests.Spawn("Turret", Position + Vector3.left * 30);
            // The turret's projectile is created by hand 2 units below the character so it hits
            // straight away; it must be destroyed and take exactly 20 lives.
            GameObject bullet = (GameObject)Object.Instantiate(turret.GetComponent<ShootingObstacle>().Projectile, Position + Vector3.down * 2, Quaternion.identity);
            run.Until(() => bullet == null, 2);
            Assert.Equal(lifes - 20, GameRun.Character.CurrentLifes);
            // Apart from the hand-made shot, the turret must fire on its own within the 1.5 limit.
            run.Until(() => GameObject.Find("Bullet(Clone)") != null, 1.5f);
            SceneTests.Spawn("GearWheels", Position + Vector3.down * 3 + Vector3.right * 1.5f);
            // Gear wheels grab the character by adding a CharacterJoint to its rigidbody.
            run.Until(() => body.GetComponent<CharacterJoint>() != null, 2);
            Assert.Contains("[sound] death_from_wheel", run.Log);
        }
    }
}
