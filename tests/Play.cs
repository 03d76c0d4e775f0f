using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene on a fresh engine as the example does, and taps keys as a player would.
/// </summary>
public static class Play
{
    public static Level Start(string scene = "Level1")
    {
        Engine.Reset();
        Level level = new Level();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
        return level;
    }

    public static void Tap(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Engine.Frame();
    }
}
