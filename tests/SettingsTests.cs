/*
 * Checks that settings changed in the menus reach the sound sources, the music and the steering,
 * and that they survive a restart on the same folder. On Android the profile must go to a
 * persistent subfolder. A third test follows the language from the system to the profile and into
 * reloaded dialog text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Shortcut for reading the volumes that the sliders set.
    /// </summary>
    private static SoundController Sound { get { return HyperConnector.SND; } }

    [Fact]
    public void SoundMusicAndSteeringAreSavedReadBackAndUsed()
    {
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            run.Do("click StartButton", "click LevelChoiceSettings", "slider SoundSlider 0.3", "slider MusicSlider 0.6",
                "click DriveButton", "click Acc", "slider Sensivity 2");
            // The sound slider sets the volume of the first source in the first sound group; the
            // music slider sets GameMusic.
            Assert.Equal(0.3f, Sound.Sounds[0].Sounds[0].volume);
            Assert.Equal(0.6f, Sound.GameMusic.volume);
            run.Do("quit");
        }
        using (GameRun again = new GameRun(folder))
        {
            again.Do("click LevelChoiceSettings");
            Assert.Contains("value 0.3", again.Show("SoundSlider"));
            Assert.Contains("value 0.6", again.Show("MusicSlider"));
            again.Do("click DriveButton");
            Assert.Contains("value 2", again.Show("Sensivity"));
            // Alpha 1 on Acc marks tilt steering as the chosen mode.
            Assert.Contains("alpha 1", again.Show("Acc"));
            // Marks the tutorial as done so the run plays without its stops; a tilt of 0.5 must
            // then carry the character past x 1.
            PlayerPrefs.SetInt("gameTrain", 1);
            again.Do("click CloseDrive", "click CloseSettings", "click Level1", "wait 0.5", "click PlayButton", "wait 1", "tilt 0.5", "wait 1");
            Assert.True(GameRun.Character.Position.x > 1);
        }
    }

    [Fact]
    public void OnAndroidTheProfileLivesInPersistentData()
    {
        Application.platform = RuntimePlatform.Android;
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            Assert.Contains("DES FROM Android and iOS", run.Log);
            GameRun.Info.MoneyCount = 77;
            run.Do("quit");
            // The live profile is written to persistent/PlayerProfile.xml with 77, while the file
            // that run.Saved reads keeps the default 100.
            Assert.Contains("<Money>77</Money>", File.ReadAllText(Path.Combine(folder, "persistent/PlayerProfile.xml")));
            Assert.Contains("<Money>100</Money>", run.Saved("PlayerProfile.xml"));
        }
        // Set again before the second GameRun so that run also starts as Android.
        Application.platform = RuntimePlatform.Android;
        using (GameRun again = new GameRun(folder))
        {
            Assert.Equal(77, GameRun.Info.MoneyCount);
            again.Play("Level1");
            Assert.Contains("LEVEL PATH Levels/Main/level1", again.Log);
            // Playing from the persistent profile must log no exception and move the score off 0.
            Assert.DoesNotContain("[exception]", again.Log);
            Assert.DoesNotContain("text \"0\"", again.Show("ScoreText"));
        }
    }

    [Fact]
    public void TheLanguageComesFromTheProfileOrTheSystemAndReloadsTheDialogs()
    {
        Application.systemLanguage = SystemLanguage.Russian;
        string folder;
        using (GameRun run = new GameRun())
        {
            folder = run.Folder;
            Assert.Equal(LanguageDescription.Russian, HyperConnector.LC.Language);
            Assert.Equal("Играть", LoaclizationController.GetText("play"));
            // A missing key returns an empty string and logs an error naming the key.
            Assert.Equal("", LoaclizationController.GetText("missing"));
            Assert.Contains("[error] No phrase in localization missing", run.Log);
            HyperConnector.LC.Language = LanguageDescription.English;
            // Switching to English reloads the dialog text within the same run.
            Assert.Equal("Welcome to my hell, little one.", HyperConnector.RC.PitlordDialogs[0].Replices[0].PitlordSays);
            run.Do("quit");
        }
        Application.systemLanguage = SystemLanguage.Russian;
        // The language stored in the profile wins over the Russian system language.
        using (GameRun again = new GameRun(folder))
            Assert.Equal(LanguageDescription.English, HyperConnector.LC.Language);
        // A fresh run on its own folder expects the English text.
        using (GameRun english = new GameRun())
            Assert.Equal("Play", LoaclizationController.GetText("play"));
    }
}
