/*
 * Opens each start-screen menu in turn and checks that closing it lands back on StartGame or
 * LevelChoice. It then reopens GameRun on the same folder to show that the saved profile decides
 * where the second start begins and what money it shows.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartOpensMenusAndASecondStartKeepsTheProfile()
    {
        // Declared outside the first using block so the second GameRun can read the profile that
        // the first one wrote on "quit".
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            Assert.Contains("open", run.Show("StartGame"));
            run.Do("click StartShopButton");
            Assert.Contains("open", run.Show("ShopMenu"));
            run.Do("click CloseShop");
            Assert.Contains("open", run.Show("StartGame"));
            run.Do("click StartAchievesButton");
            Assert.Contains("open", run.Show("AchievesMenu"));
            run.Do("click CloseAchieves", "click StartExitButton");
            Assert.True(GameObject.Find("ExitMenu").GetComponent<Animator>().GetBool("IsOpen"));
            run.Do("click ExitNo", "click StartButton");
            Assert.Contains("open", run.Show("LevelChoice"));
            // Once LevelChoice is open, the StartGame and PhoneDriveMenu menus behind it must stop
            // catching raycasts.
            Assert.False(HyperConnector.MC.StartGame.GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.False(HyperConnector.MC.PhoneDriveMenu.GetComponent<CanvasGroup>().blocksRaycasts);
            run.Do("click LevelChoiceSettings", "click CloseSettings");
            Assert.Contains("open", run.Show("LevelChoice"));
            GameRun.Info.MoneyCount = 321;
            run.Do("quit");
            Assert.Contains("<Money>321</Money>", run.Saved("PlayerProfile.xml"));
        }
        using (GameRun again = new GameRun(folder))
        {
            // A returning profile goes straight to LevelChoice rather than StartGame.
            Assert.Contains("open", again.Show("LevelChoice"));
            Assert.Contains("text \"321\"", again.Show("MainMoney"));
            again.Do("click LevelChoiceBack", "key Escape");
            Assert.True(Engine.HasQuit);
        }
    }
}
