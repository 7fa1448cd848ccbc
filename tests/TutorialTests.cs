/*
 * Plays Level1 with the tutorial and checks that each step blacks out the screen, freezes the fall
 * and shows its text until the one action it asks for is done, then resumes. Finishing sets
 * gameTrain, so a second run from the same folder plays without stopping.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    private static float Y { get { return GameRun.Character.Position.y; } }

    /// <summary>
    /// Stopped means the blackout is opaque, the step's text is active and the character's height
    /// is unchanged after 0.5 seconds.
    /// </summary>
    private static void AssertStopped(GameRun run, string text)
    {
        Assert.Contains("alpha 1", run.Show("BlackOut"));
        Assert.Contains(": active", run.Show(text));
        float y = Y;
        run.Do("wait 0.5");
        Assert.Equal(y, Y);
    }

    /// <summary>
    /// Resumed is the reverse: the blackout is clear, the text is hidden and the character is lower
    /// after 0.3 seconds.
    /// </summary>
    private static void AssertResumed(GameRun run, string text)
    {
        Assert.Contains("alpha 0", run.Show("BlackOut"));
        Assert.Contains("inactive", run.Show(text));
        float y = Y;
        run.Do("wait 0.3");
        Assert.True(Y < y);
    }

    [Fact]
    public void TheTutorialStopsAtEachTriggerUntilItsActionAndOnlyOnce()
    {
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            run.Play("Level1", true);
            run.Until(() => HyperConnector.TC.BLackOut.alpha == 1, 3);
            AssertStopped(run, "DriveText");
            // While the tutorial is stopped, LeftButton sits under BlackOut; the click returns it
            // to GameMenu.
            Assert.Equal("BlackOut", GameObject.Find("LeftButton").transform.parent.name);
            run.Do("click LeftButton");
            Assert.Equal("GameMenu", GameObject.Find("LeftButton").transform.parent.name);
            AssertResumed(run, "DriveText");
            Assert.True(GameRun.Character.Position.x < -0.5f);
            float vx = GameRun.Character.PhysicalController.GetComponent<Rigidbody>().velocity.x;
            run.Do("click LeftButton");
            // Once that step is done, the next left click may lower the x velocity by at most one
            // sixtieth of _forceVec.x plus ten percent.
            Assert.InRange(vx - GameRun.Character.PhysicalController.GetComponent<Rigidbody>().velocity.x, 0, GameRun.Character._forceVec.x / 60 * 1.1f);
            run.Until(() => HyperConnector.TC.BLackOut.alpha == 1, 3);
            AssertStopped(run, "TimeText");
            // Neither the bottle nor pause ends the time step; only PowerButton does.
            run.Do("click BottleButton", "click PauseButton");
            AssertStopped(run, "TimeText");
            run.Do("click PowerButton");
            AssertResumed(run, "TimeText");
            run.Until(() => HyperConnector.TC.BLackOut.alpha == 1, 5);
            AssertStopped(run, "CrystalText");
            run.Do("click CrystalButton");
            AssertResumed(run, "CrystalText");
            Assert.Equal(1, PlayerPrefs.GetInt("gameTrain"));
            Assert.Contains("All trainings passed", run.Log);
            // With the tutorial finished, a level 1 bottle adds 20 lives (10 to 30), and pause
            // opens SettingsMenu.
            GameRun.Info.BottleLevel = 1;
            GameRun.Character.CurrentLifes = 10;
            run.Do("click BottleButton", "click PauseButton");
            Assert.Equal(30, GameRun.Character.CurrentLifes);
            Assert.Contains("open", run.Show("SettingsMenu"));
        }
        using (GameRun again = new GameRun(folder))
        {
            again.Do("click Level1", "wait 0.5", "click PlayButton");
            // Falling below y -25 with the blackout still clear shows the tutorial is not
            // repeated.
            again.Until(() => Y < -25, 5);
            Assert.Contains("alpha 0", again.Show("BlackOut"));
        }
    }

    [Fact]
    public void WithTiltSteeringTheDriveStepShowsItsTiltTraining()
    {
        using (GameRun run = new GameRun())
        {
            // Set before Play so the drive step shows its tilt text and waits for AccOkButton
            // instead of LeftButton.
            GameRun.Info.UseAcselerator = true;
            run.Play("Level1", true);
            run.Until(() => HyperConnector.TC.BLackOut.alpha == 1, 3);
            AssertStopped(run, "DriveAccText");
            run.Do("click AccOkButton");
            AssertResumed(run, "DriveAccText");
        }
    }
}
