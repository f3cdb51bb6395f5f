using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

    /// <summary>
    /// Taps alternately left and right of the centre, count times, pause seconds apart.
    /// </summary>
    protected void Climb(int count, float pause = 0.35f)
    {
        for (int i = 0; i < count; i++)
        {
            Run(i % 2 == 0 ? "tap 300" : "tap 780", "wait " + pause.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// A field of the game's code, private ones included (a type for static fields).
    /// </summary>
    protected static T Get<T>(object target, string name)
    {
        Type type = target as Type ?? target.GetType();
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return (T)field.GetValue(target is Type ? null : target);
            }
        }
        throw new MissingFieldException(name);
    }

    /// <summary>
    /// A method of the game's code, private ones included, chosen by name and argument count.
    /// </summary>
    protected static object Call(object target, string name, params object[] args)
    {
        Type type = target as Type ?? target.GetType();
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(Any | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name && method.GetParameters().Length == args.Length)
                {
                    try
                    {
                        return method.Invoke(target is Type ? null : target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }
        throw new MissingMethodException(name);
    }

    /// <summary>
    /// A script's exception is logged by the engine, which goes on; no test may leave one.
    /// </summary>
    public virtual void Dispose()
    {
        Application.logMessageReceived -= log.Add;
        File.Delete(prefsFile);
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: "));
    }
}
