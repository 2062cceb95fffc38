// The host program: does Unity's part for the game's scripts. It builds the scenes when the game asks for
// them, runs frames on a simulated clock and passes on the commands typed on standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        Host host = new Host(saveFolder);
        host.Start();
        Console.WriteLine("Game started. Commands: click <path>, tap <path>, hold <path> <s>, drag <path> <path>, swipe left|right, wait <s>, show [path], quit");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Command(line));
        }
        if (!Application.quitRequested)
        {
            host.Command("quit");
        }
        host.Stop();
        return 0;
    }
}
