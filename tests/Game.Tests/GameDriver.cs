// Test helper: starts the game the program's way (the host, scene "Start", a save folder of its own) and
// drives it with the same typed commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameDriver : IDisposable
{
    public readonly string SaveFolder;
    public readonly Host Host;

    /// <param name="beforeStart">Set up the host (e.g. its time server) before the game starts.</param>
    public GameDriver(string saveFolder = null, Action<Host> beforeStart = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Host = new Host(SaveFolder);
        beforeStart?.Invoke(Host);
        Host.Start();
    }

    /// <summary>A new game: presses Play on the start screen and waits until Main has settled.</summary>
    public static GameDriver NewGame()
    {
        GameDriver game = new GameDriver();
        game.Do("click Start/Play");
        game.Do("wait 3");
        return game;
    }

    /// <summary>Quits (which saves) and starts the program again on the same save folder.</summary>
    public GameDriver Restart(Action<Host> beforeStart = null)
    {
        Do("quit");
        Host.Stop();
        GameDriver again = new GameDriver(SaveFolder, beforeStart);
        again.Do("wait 3");
        return again;
    }

    public string Do(string command)
    {
        return Host.Command(command);
    }

    /// <summary>The text that `show` prints for exactly that object (null when it is hidden or has none).</summary>
    public string Text(string path)
    {
        GameObject go = Engine.Find(path);
        return go != null && go.activeInHierarchy ? Engine.TextOf(go) : null;
    }

    public void Dispose()
    {
        if (!Application.quitRequested)
        {
            Do("quit");
        }
        Host.Stop();
    }
}
