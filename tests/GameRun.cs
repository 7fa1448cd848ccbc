using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game in a temporary run folder, driven by the start's own commands; the log
/// it prints is kept for the test to read.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string Folder;
    private readonly StringWriter _log = new StringWriter();

    public GameRun(string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
        Engine.Out = _log;
        Commands.Launch(Folder);
    }

    public string Log { get { return _log.ToString(); } }

    public GameRun Do(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
        return this;
    }

    /// <summary>Runs frames until the condition holds, failing after the given game seconds.</summary>
    public GameRun Until(Func<bool> condition, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
        Assert.True(condition(), "waited " + seconds + " s in vain");
        return this;
    }

    /// <summary>From the start screen into a run of the level; the tutorial is passed unless asked for.</summary>
    public GameRun Play(string level, bool tutorial = false)
    {
        if (!tutorial) PlayerPrefs.SetInt("gameTrain", 1);
        return Do("click StartButton", "click " + level, "wait 0.5", "click PlayButton", "wait 1.5");
    }

    /// <summary>What the start's show command prints for the object.</summary>
    public string Show(string name)
    {
        int from = _log.GetStringBuilder().Length;
        Commands.Run("show " + name);
        return _log.ToString().Substring(from).Trim();
    }

    public static PlayerData Info { get { return HyperConnector.PLC.PlayerInfo; } }

    public static CharacterController_ Character { get { return HyperConnector.PLC.CharacterController_; } }

    public string Saved(string file) { return File.ReadAllText(Path.Combine(Folder, "Assets/StreamingAssets/Player", file)); }

    public void Dispose()
    {
        if (!Engine.HasQuit) Application.Quit();
        Engine.Out = Console.Out;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.systemLanguage = SystemLanguage.English;
    }
}
