using System;
using UnityEngine;

/// <summary>
/// Starts the game at IntroScene, or at the scene named as the argument, and runs the commands
/// typed on standard input until it ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Commands.Start(args.Length > 0 ? args[0] : "IntroScene");
        string line;
        while (!Application.Has_Quit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
