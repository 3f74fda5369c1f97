using System;
using System.IO;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;
using Xunit;

// The scene is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest() { Engine.Clear(); }

    public void Dispose() { Engine.Clear(); }

    // What the game and the stand-ins log while the action runs.
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        return Level.Make(name, parent, tag);
    }

    // The example's level, with the caller's additions made before it is activated, put in play by its Start button.
    protected static Level PlayLevel(Action<Level> setup = null)
    {
        Level level = new Level();
        if (setup != null)
            setup(level);
        level.Play();
        Level.RunFor(0.2f);
        level.startButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Level.RunFor(3.1f);
        return level;
    }

    protected static Expression E(string text) { return new Expression { ExpressionAsEntered = text }; }

    protected static AI Ai(GameObject body, float deltaTime = 0.1f) { return new AI { Body = body, DeltaTime = deltaTime }; }
}
