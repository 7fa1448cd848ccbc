using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project host [RUN_FOLDER] [--platform NAME] [--language NAME].
/// It builds the scene in the run folder (a new temporary one when none is given), runs frames and
/// reads commands from standard input until quit or the end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string runFolder = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform") Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
            else if (args[i] == "--language") Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true);
            else runFolder = args[i];
        }
        runFolder = Path.GetFullPath(runFolder ?? Directory.CreateTempSubdirectory("game-run-").FullName);
        Directory.CreateDirectory(runFolder);
        Engine.Out.WriteLine("run folder " + runFolder);
        Commands.Launch(runFolder);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            Commands.Run(line);
        if (!Engine.HasQuit)
            Application.Quit();
        return 0;
    }
}
