using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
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

    /// <summary>
    /// A Grid tagged "Grid" holding one Tilemap with that name.
    /// </summary>
    public static Tilemap Tilemap(string name)
    {
        GameObject grid = new GameObject("Grid") { tag = "Grid" };
        grid.AddComponent<Grid>();
        return Level.Child(grid, name).AddComponent<Tilemap>();
    }

    /// <summary>
    /// Delivers a trigger contact, as Unity's physics would when the character steps on the pad.
    /// </summary>
    public static void Enter(Component pad, Component character)
    {
        pad.gameObject.SendMessage("OnTriggerEnter2D", character.GetComponent<Collider2D>());
    }

    public static void Exit(Component pad, Component character)
    {
        pad.gameObject.SendMessage("OnTriggerExit2D", character.GetComponent<Collider2D>());
    }

    public static void Tap(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Engine.Frame();
    }
}
