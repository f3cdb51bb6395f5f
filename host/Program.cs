using System;
using UnityEngine;

/// <summary>
/// Starts the game and runs the commands read from standard input until they end or the game
/// quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build();
        EngineLoop.Frame();
        string line;
        while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }
}
