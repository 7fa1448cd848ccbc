/*
 * Drives the level editor with scripted clicks, taps and keys. It then checks the placed Draggbale
 * objects and the level XML written under Assets/StreamingAssets/Levels. Ctrl+E is pressed to
 * enter and leave the editor, and taps are screen pixel positions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Each placed object becomes its name and world position, e.g. "Spikes(Clone) (0.0, -7.0,
    /// 0.0)", which is the text the asserts match.
    /// </summary>
    private static string[] Placed() { return Object.FindObjectsOfType<Draggbale>().Select(d => d.name + " " + d.transform.position).ToArray(); }

    private static string LevelFile(GameRun run, string path) { return File.ReadAllText(Path.Combine(run.Folder, "Assets/StreamingAssets/Levels", path)); }

    [Fact]
    public void TheEditorPlacesSavesLoadsMovesUndoesAndPlaysALevel()
    {
        using (GameRun run = new GameRun())
        {
            // After Ctrl+E the test expects the Canvas inactive, the character disabled and the 10
            // objects of the level placed.
            run.Do("click StartButton", "click Level1", "wait 0.5", "hold LeftControl", "key E", "release LeftControl");
            Assert.Contains("inactive", run.Show("Canvas"));
            Assert.False(GameRun.Character.enabled);
            Assert.Equal(10, Placed().Length);
            run.Do("tap 20 1000", "tap 160 1000");
            Assert.Contains("Spikes(Clone) (0.0, -7.0, 0.0)", Placed());
            run.Do("tap 20 1065");
            // Splitting on the Spikes name tag gives one more piece than there are matches, so 3
            // means the saved level1.xml holds two Spikes entries.
            Assert.Equal(3, LevelFile(run, "Main/level1.xml").Split("<Name>Spikes</Name>").Length);
            run.Do("tap 20 1030");
            Assert.Empty(Placed());
            // After the level was emptied, this tap brings it back with the new Spikes and the
            // CustomWall.
            run.Do("tap 160 1065");
            Assert.Contains("Spikes(Clone) (0.0, -7.0, 0.0)", Placed());
            Assert.Contains("CustomWall (-10.0, -10.0, 0.0)", Placed());
            // The four taps leave the Spikes at x 3.6; two Z presses then take it back to 0.
            run.Do("tap 960 540", "tap 1056 540", "tap 1056 540", "tap 1152 540");
            Assert.Contains("Spikes(Clone) (3.6, -7.0, 0.0)", Placed());
            run.Do("key Z", "key Z");
            Assert.Contains("Spikes(Clone) (0.0, -7.0, 0.0)", Placed());
            // T and one frame return to play: the Canvas is active, the character is enabled and
            // the Spikes sits under Enviroment Obstacles.
            run.Do("key T", "frames 1");
            Assert.Contains(": active", run.Show("Canvas"));
            Assert.True(GameRun.Character.enabled);
            Assert.Contains("SET CUSTOM LEVEL", run.Log);
            Assert.Contains(GameObject.Find("Enviroment Obstacles").GetComponentsInChildren<Transform>(), t => t.name == "Spikes(Clone)" && t.position == new Vector3(0, -7, 0));
        }
    }

    [Fact]
    public void TheEditorPansZoomsSwitchesWorldAndResavesLevels()
    {
        using (GameRun run = new GameRun())
        {
            // Index 21 holds the stars of Level22, since EndTests stores Level1's stars at index
            // 0.
            GameRun.Info.LevelsStars[21] = 1;
            run.Do("click StartButton", "click Level23", "wait 0.5", "hold LeftControl", "key E", "release LeftControl");
            // Holding the down arrow is expected to move the virtual player below y -9, and one
            // scroll to widen the camera past size 14.
            run.Do("hold DownArrow", "wait 0.5", "release DownArrow", "scroll 1");
            Assert.True(GameObject.Find("Virtual Player").transform.position.y < -9);
            Assert.True(Camera.main.orthographicSize > 14);
            run.Do("tap 160 1030", "type 7");
            Assert.Equal(7, Object.FindObjectOfType<LevelCreator>().CurrentLevel);
            run.Do("hold LeftControl", "key E", "release LeftControl");
            Assert.NotNull(GameObject.Find("Turret(Clone)"));
            run.Do("hold LeftControl", "key E", "release LeftControl", "key B");
            Assert.False(File.Exists(Path.Combine(run.Folder, "Assets/StreamingAssets/Levels/Main/level61.xml")));
            run.Do("tap 160 1030", "type 99", "hold LeftControl", "key E", "release LeftControl");
            Assert.NotEqual(0, GameObject.Find("Enviroment Obstacles").transform.childCount);
            run.Do("hold LeftControl", "key E", "release LeftControl");
            // Each tap pair switches the world type, first to Jungle and then to Wurm, where a
            // SublevelExit is placed.
            run.Do("tap 300 1065", "tap 440 1000");
            Assert.Equal(WorldTypes.Jungle, HyperConnector.ENV.CurrentLevelPrefab.WorldType);
            run.Do("tap 300 1065", "tap 440 970");
            Assert.Equal(WorldTypes.Wurm, HyperConnector.ENV.CurrentLevelPrefab.WorldType);
            Assert.Contains(Placed(), p => p.StartsWith("SublevelExit(Clone)"));
            // B saves into the Wurm folder: level4.xml with the exit and level50.xml numbered 50.
            run.Do("key B");
            Assert.Contains("<Name>SublevelExit</Name>", LevelFile(run, "Wurm/level4.xml"));
            Assert.Contains("<LevelNumber>50</LevelNumber>", LevelFile(run, "Wurm/level50.xml"));
            // Two more tap pairs, expected to place a Heart and Bones.
            run.Do("tap 20 968", "tap 160 335", "tap 20 938", "tap 160 155");
            Assert.Contains(Placed(), p => p.StartsWith("Heart(Clone)"));
            Assert.Contains(Placed(), p => p.StartsWith("Bones(Clone)"));
        }
    }
}
