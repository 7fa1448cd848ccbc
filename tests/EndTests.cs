/*
 * Plays levels through death, restart, win, next, back, a boss fight and a worm sublevel. It
 * checks the current menu, the UI text run.Show reports, the log and the saved PlayerProfile.xml.
 */
using UnityEngine;
using Xunit;

public class EndTests
{
    /// <summary>
    /// Compares the menu controller's current menu with the given one; used as the condition for
    /// run.Until.
    /// </summary>
    private static bool In(Menu menu) { return HyperConnector.MC.CurrentMenu == menu; }

    [Fact]
    public void DeathWinRestartNextAndBackEachStartWhatTheySay()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("Level1");
            Assert.Contains("inactive", run.Show("DiedSlider Handle"));
            GameRun.Character.CurrentLifes = 10;
            run.Until(() => In(HyperConnector.MC.EndMenu), 10);
            // The score of 30 is both shown and stored; AchievementTests sees the same 30 as quest
            // progress.
            Assert.Contains("text \"30\"", run.Show("EndScore"));
            Assert.Equal(30, GameRun.Info.LastDiedFireScore);
            run.Do("click RestartButton", "wait 1.5");
            // Split('"')[1] takes the text between the first pair of quotes, e.g. text "Hi" gives
            // Hi, which must appear in the Pitlord dead dialogs file.
            Assert.Contains(run.Show("DialogText").Split('"')[1], System.IO.File.ReadAllText(run.Folder + "/Assets/Resources/Localization/English/PitlordDeadDialogs.xml"));
            Assert.Contains("active", run.Show("DiedSlider Handle"));
            run.Until(() => In(HyperConnector.MC.LevelWin), 15);
            Assert.Contains("inactive", run.Show("DiedSlider Handle"));
            // WinStar2 starts with 1.000 and WinStar3 with 0.500, matching the 2 stars stored at
            // index 0 for Level1.
            Assert.Contains("color RGBA(1.000", run.Show("WinStar2"));
            Assert.Contains("color RGBA(0.500", run.Show("WinStar3"));
            Assert.Equal(2, GameRun.Info.LevelsStars[0]);
            run.Do("click NextButton", "wait 1.5");
            Assert.Contains("LEVEL PATH Levels/Main/level2", run.Log);
            Assert.Equal(2, GameRun.Info.curent_level_number);
            Assert.True(In(HyperConnector.MC.GameMenu));
            GameRun.Character.CurrentLifes = 1;
            run.Until(() => In(HyperConnector.MC.EndMenu), 10);
            // 7\d matches any best score from 70 to 79; the same pattern is then expected in the
            // saved BestScoreFire.
            Assert.Matches("text \"7\\d\"", run.Show("BestScoreCount"));
            run.Do("click EndBackButton");
            Assert.Contains("open", run.Show("LevelChoice"));
            Assert.Contains(" clickable", run.Show("Level2"));
            run.Do("quit");
            Assert.Matches("<BestScoreFire>7\\d</BestScoreFire>", run.Saved("PlayerProfile.xml"));
            // The first int in LevelsStars is Level1's 2 stars from above.
            Assert.Matches("<LevelsStars>\\s*<int>2</int>", run.Saved("PlayerProfile.xml"));
        }
    }

    [Fact]
    public void WinningABossLevelKillsTheBoss()
    {
        using (GameRun run = new GameRun())
        {
            // A star at index 17 (Level18) before Level19 is played.
            GameRun.Info.LevelsStars[17] = 1;
            run.Play("Level19");
            run.Until(() => In(HyperConnector.MC.LevelWin), 15);
            // Back, BossFire and Play start the boss level; winning it must set
            // _FireHellBossKilled and log the quest text.
            run.Do("click WinBackButton", "click BossFire", "wait 0.5", "click PlayButton", "wait 1.5");
            run.Until(() => In(HyperConnector.MC.LevelWin), 15);
            Assert.True(GameRun.Info._FireHellBossKilled);
            Assert.Contains("Defeat the fire pit lord", run.Log);
            // The dialog is read after waiting a little over a second.
            run.Do("wait 1.1");
            Assert.Contains("Back so soon? Fall again.", run.Show("DialogText"));
            run.Do("click WinBackButton");
            Assert.Contains("sprite Fire pit lord defeated", run.Show("BossFire Icon"));
        }
    }

    [Fact]
    public void TheWormSwallowsTheCharacterIntoASubLevelAndLetsItOut()
    {
        using (GameRun run = new GameRun())
        {
            GameRun.Info.LevelsStars[1] = 1;
            run.Play("Level3");
            // Passing x -190 within 5 is expected to start the worm: WURM CREATE is logged, a Wurm
            // level path is loaded and the environment is disabled.
            run.Until(() => GameRun.Character.Position.x < -190, 5);
            Assert.Contains("WURM CREATE", run.Log);
            Assert.Contains("LEVEL PATH Levels/Wurm/level", run.Log);
            Assert.False(HyperConnector.ENV.enabled);
            Assert.Equal(Color.red, GameObject.Find("SublevelExit(Clone)").transform.Find("Glow").GetComponent<SpriteRenderer>().color);
            // Coming back past x -10, plus one frame, removes the Wurm Sublevel and enables the
            // environment again.
            run.Until(() => GameRun.Character.Position.x > -10, 8);
            run.Do("frames 1");
            Assert.Null(GameObject.Find("Wurm Sublevel"));
            Assert.True(HyperConnector.ENV.enabled);
            float y = GameRun.Character.Position.y;
            // After the piki sound the character must be more than 10 below where it left the
            // worm, e.g. from y 0 to under -10.
            run.Until(() => run.Log.Contains("[sound] piki"), 4);
            Assert.True(GameRun.Character.Position.y < y - 10);
            run.Until(() => In(HyperConnector.MC.LevelWin), 15);
            run.Do("click NextButton", "wait 1.5");
            Assert.Contains("LEVEL PATH Levels/Main/level4", run.Log);
            Assert.DoesNotContain("[exception]", run.Log);
        }
    }
}
