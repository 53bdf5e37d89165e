using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the host's part: registers the scenes, loads the main menu, then runs one typed command a line
/// from standard input until its end or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#")) Commands.Run(line);
        }
    }
}
