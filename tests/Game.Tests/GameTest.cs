// The base of the game's tests: a fresh world with the example's scenes and a log of what the
// player would see or hear. The engine is one world, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests.playerprefs"));
        Engine.Reset();
        Engine.Log += log.Add;
        Scenes.AddAll();
    }

    public void Dispose() => Engine.Log -= log.Add;

    /// <summary>A press at (x, y), dragged by (dx, dy) pixels in the next frame and let go.</summary>
    protected static void Drag(float x, float y, float dx, float dy)
    {
        Engine.Mouse(x, y, true);
        Engine.Step();
        Engine.Mouse(x + dx, y + dy, true);
        Engine.Step();
        Engine.Mouse(x + dx, y + dy, false);
        Engine.Step();
    }

    protected static GameObject Find(string path) => Engine.Find(path) ?? throw new Exception(path + " not found");
}
