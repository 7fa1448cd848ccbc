/*
 * Drives the level menu with GameRun's scripted clicks and waits, then checks the log, the shown
 * state of named objects and what the loaded level spawned. One test follows a locked level, a
 * normal level with its opening dialog, and a boss level; the other cycles the world switch and
 * its background.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Lists each direct child of "Enviroment Obstacles" as its name plus position, such as
    /// "Spikes(Clone) (0.0, -32.0, 0.0)"; the parent-name filter drops the root itself and any
    /// deeper descendants that GetComponentsInChildren also returns.
    /// </summary>
    private static string[] Spawned()
    {
        return GameObject.Find("Enviroment Obstacles").GetComponentsInChildren<Transform>()
            .Where(t => t.parent != null && t.parent.name == "Enviroment Obstacles").Select(t => t.name + " " + t.position).ToArray();
    }

    [Fact]
    public void ChoosingALevelLoadsItsFileAndThePitLordSpeaks()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click Level2", "wait 1");
            // Level2 starts locked, so clicking it must not log any level path.
            Assert.DoesNotContain("LEVEL PATH", run.Log);
            run.Do("click Level1", "wait 0.5");
            Assert.Contains("LEVEL PATH Levels/Main/level1", run.Log);
            Assert.Contains("open", run.Show("MainMenu"));
            Assert.Contains("Spikes(Clone) (0.0, -32.0, 0.0)", Spawned());
            Assert.Contains("CustomWall (-10.0, -10.0, 0.0)", Spawned());
            Assert.Equal(-70, HyperConnector.ENV.LowPointOfLevel);
            run.Do("wait 1");
            Assert.Contains("text \"Fall well, I am watching.\"", run.Show("DialogText"));
            run.Do("wait 5.5");
            Assert.Contains("inactive", run.Show("CloudDialog"));
            // Stars are written into entries 0 and 18 before Level2 and BossFire are clicked
            // again; without them, Level2 loaded nothing earlier.
            GameRun.Info.LevelsStars[0] = GameRun.Info.LevelsStars[18] = 1;
            run.Do("click MainBackButton", "click Level2", "wait 0.5");
            Assert.Contains("LEVEL PATH Levels/Main/level2", run.Log);
            Assert.Contains("GearWheels(Clone) (8.0, -25.0, 0.0)", Spawned());
            run.Do("click MainBackButton", "click BossFire", "wait 0.5");
            Assert.Contains("LEVEL PATH Levels/Boss/level1", run.Log);
            Assert.Equal(WorldTypes.FireHellBoss, HyperConnector.ENV.CurrentLevelPrefab.WorldType);
        }
    }

    [Fact]
    public void SwitchingTheWorldWrapsAndChangesTheBackground()
    {
        using (GameRun run = new GameRun())
        {
            // Each click moves the world on by one: Angel after the first click and Jungle after
            // the second, so the sequence wraps around.
            run.Do("click StartButton", "click SwitchLocationButton");
            Assert.Equal(WorldTypes.Angel, GameRun.Info.CurrentWorld);
            Assert.Contains("sprite Angel background", run.Show("Background"));
            run.Do("click SwitchLocationButton");
            Assert.Equal(WorldTypes.Jungle, GameRun.Info.CurrentWorld);
        }
    }
}
