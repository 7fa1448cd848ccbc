/*
 * Plays Level1 to a death and checks that quest progress shows the unlock popup and sound and is
 * saved to achivments.xml. It then starts a second run on the same folder, after one quest is cut
 * from the empty template, and checks that the saved progress loads and a quest still completes.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// Searches every chain of the single AchivmentController by Name; First throws when no quest
    /// has that name.
    /// </summary>
    private static Quest Quest(string name)
    {
        return Object.FindObjectOfType<AchivmentController>().QuestChains.SelectMany(c => c.Quests).First(q => q.Name == name);
    }

    [Fact]
    public void RunsAdvanceQuestsWhichShowThePopupAndKeepTheirProgress()
    {
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            // The controller is turned off and on again before play, and the asserts below still
            // expect one completion and values of 30.
            Object.FindObjectOfType<AchivmentController>().enabled = false;
            Object.FindObjectOfType<AchivmentController>().enabled = true;
            run.Play("Level1");
            GameRun.Character.CurrentLifes = 10;
            run.Until(() => HyperConnector.MC.CurrentMenu == HyperConnector.MC.EndMenu, 10);
            Assert.Contains("Quest Die once Complete!", run.Log);
            Assert.Contains("[sound] achive_get", run.Log);
            Assert.Equal("AchivementUnlocked", HyperConnector.GUI.AUnlocked.GetComponent<Animator>().CurrentState);
            Assert.Equal("Achievements/Death", GameObject.Find("AUnlocked Image").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
            Assert.Equal(30, Quest("Take 50 damage").CurrentValue);
            Assert.Equal(30, Quest("Fall 100 meters").CurrentValue);
            run.Do("quit");
            Assert.Matches("<Name>Die once</Name>\\s*<Type>Death</Type>\\s*<IsCompleted>true", run.Saved("achivments.xml"));
        }
        // The lazy .*? with Singleline stops at the first </Quest> after the name, so only the
        // Fall 500 meters quest is cut, and the next run must load without an [exception] in its
        // log.
        string empty = folder + "/Assets/StreamingAssets/Player/achivments_empty.xml";
        File.WriteAllText(empty, Regex.Replace(File.ReadAllText(empty), "<Quest>\\s*<Name>Fall 500 meters.*?</Quest>", "", RegexOptions.Singleline));
        using (GameRun again = new GameRun(folder))
        {
            // Progress from the first run is read back before anything is played.
            Assert.Equal(30, Quest("Take 50 damage").CurrentValue);
            Assert.DoesNotContain("[exception]", again.Log);
            again.Do("click Level1", "wait 0.5", "click PlayButton");
            again.Until(() => again.Log.Contains("Quest Take 50 damage Complete!"), 10);
            Assert.True(Quest("Die once").IsCompleted);
        }
    }
}
