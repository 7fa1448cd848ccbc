/*
 * Provides Spawn, which the other test classes use to create named obstacles or decorations from
 * the currently loaded level prefab. It also checks small behaviours: developer keys that build a
 * quad and drive a tentacle, and scripts that change their objects after set times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Searches the current level prefab's Obstacles first, then its Decoration, and instantiates
    /// the first prefab with exactly that name at the given position with no rotation. LINQ First
    /// throws if nothing matches, and a level must already be loaded.
    /// </summary>
    public static GameObject Spawn(string name, Vector3 position)
    {
        LevelPrefab world = HyperConnector.ENV.CurrentLevelPrefab;
        GameObject prefab = world.Obstacles.Concat(world.Decoration).First(o => o.name == name);
        return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
    }

    [Fact]
    public void DeveloperKeysMakeAQuadAndDriveTheTentacle()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("key Space");
            Assert.Contains("We have event!", run.Log);
            GameObject quad = GameObject.Find("Generated Object");
            Assert.Equal(4, quad.GetComponent<MeshFilter>().mesh.vertices.Length);
            // A quad with 4 vertices and 12 triangle indices holds four triangles.
            Assert.Equal(12, quad.GetComponent<MeshFilter>().mesh.triangles.Length);
            Assert.Equal("Custom/Color", quad.GetComponent<Renderer>().material.shader.name);
            run.Do("key H", "key F", "key D", "wait 0.5");
            Animator tentacle = GameObject.Find("Tentacle").GetComponent<Animator>();
            // After H, F and D, both animator flags must be set, and TentaclePiece1 must have no
            // parent and be moving.
            Assert.True(tentacle.GetBool("Hit") && tentacle.GetBool("Fire"));
            GameObject piece = GameObject.Find("TentaclePiece1");
            Assert.Null(piece.transform.parent);
            Assert.NotEqual(Vector3.zero, piece.GetComponent<Rigidbody>().velocity);
        }
    }

    [Fact]
    public void SmallBehavioursChangeTheirObjectsAfterTheirTimes()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Equal(30, HyperConnector.ENV.Cage.transform.localEulerAngles.z, 3);
            ProgressBar bar = Object.FindObjectOfType<ProgressBar>();
            bar.SetProgress(0.5f);
            // Progress maps directly onto the bar's x scale: 0.5 gives 0.5.
            Assert.Equal(0.5f, bar.transform.localScale.x);
            run.Do("click StartButton", "click LevelChoiceShop");
            GameObject.Find("MoneyMinus").GetComponent<Money_Minus_Animation>().Play_Animation(25);
            Assert.Contains("text \"-25\"", run.Show("MoneyMinusText"));
            Assert.Equal("Money_minus_Menu", GameObject.Find("MoneyMinus").GetComponent<Animator>().CurrentState);
            run.Do("click Feature0", "click Feature1");
            // Selecting Feature1 after Feature0 moves SelectQuad to local x 2.
            Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("SelectQuad").transform.localPosition);
            run.Do("click CloseShop", "click Level1", "wait 0.4");
            // No saw sound has played before the blade is spawned; half a second after it, one
            // has.
            Assert.DoesNotContain("[sound] Saw(Clone)", run.Log);
            GameObject smoke = Spawn("Smoke", Vector3.zero);
            GameObject blade = Spawn("MovingBlade", new Vector3(20, 0, 0)).transform.Find("Blade").gameObject;
            run.Do("wait 0.5");
            Assert.Contains("[sound] Saw(Clone)", run.Log);
            Assert.True(GameObject.Find("Glow(Clone)").GetComponent<SpriteRenderer>().color.a < 1);
            run.Do("wait 1.2");
            Assert.True(blade.transform.position.x < 16.5f);
            run.Do("wait 1.4");
            // A destroyed Unity object compares equal to null, so this shows the smoke is gone
            // about 3.1 seconds after it was spawned.
            Assert.True(smoke == null);
            run.Do("wait 1.5");
            // The blade is left of 16.5 after 1.7 seconds and right of 20 after 4.6, so it travels
            // out and comes back.
            Assert.True(blade.transform.position.x > 20);
        }
    }
}
