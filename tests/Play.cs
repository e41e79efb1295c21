using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example does: scenes from Scenes, taps by name, game time let pass.</summary>
static class Play
{
    public static void Start(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Scenes.Start();
        Engine.sounds.Clear();
    }

    public static void Tap(string name)
    {
        GameObject target = Scenes.Find(name);
        Assert.True(target != null, "nothing called " + name);
        Scenes.Tap(target);
    }

    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Lets time pass until the condition holds; false if it does not within the limit.</summary>
    public static bool Until(Func<bool> condition, float seconds = 60)
    {
        for (float t = 0; t < seconds; t += Engine.step)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    /// <summary>From the menu through the bracket and the loading screen into the match.</summary>
    public static void ToMatch(string modeButton = "Button Beginer")
    {
        Tap(modeButton);
        Tap("Button Play");
        Wait(3.1f);
    }
}
