using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, on a PlayerPrefs file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Application.logMessageReceived += log.Add;
        UnityEngine.Random.InitState(7);
        Start();
    }

    /// <summary>
    /// A new run of the program on the same PlayerPrefs file.
    /// </summary>
    protected void Start()
    {
        SceneBuilder.Build();
        EngineLoop.Frame();
    }

    protected string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Commands.Run(command, output);
        }
        return output.ToString();
    }

    protected string Show()
    {
        return Run("show");
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= log.Add;
        File.Delete(prefsFile);
    }
}
