using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene on a fresh engine as the example does, and taps keys as a player would.
/// </summary>
public static class Play
{
    /// <summary>
    /// build adds objects to the loaded scene before their first Awake and Start.
    /// </summary>
    public static Level Start(System.Action<Level> build = null, string scene = "Level1")
    {
        Engine.Reset();
        Level level = new Level();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        build?.Invoke(level);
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
