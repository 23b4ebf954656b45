// Part of the host that plays the Unity player's part: reads the commands from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "cars-garage-data");
        Host.Start(dataPath);
        bool running = !UnityHost.quitRequested;
        string line;
        while (running && (line = Console.ReadLine()) != null)
            running = Host.Command(line);
        if (running)
            UnityHost.Quit();
    }
}
