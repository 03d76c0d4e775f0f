// Plays Unity's part for the game's scripts on the stand-in engine in stubs/: opens the main
// menu, starts the two-player level as its button would, plays a few steps and ends by itself.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        level.Menu.ButtonStart();
        Engine.Run(0.1f);
        Print(level, "Started " + SceneManager.GetActiveScene().name);

        Engine.Press(KeyCode.D);
        Engine.Run(1f);
        Engine.Release(KeyCode.D);
        Engine.Frame();
        Print(level, "Held D for a second");

        Engine.Press(KeyCode.E);
        Engine.Frame();
        Engine.Release(KeyCode.E);
        Engine.Run(0.1f);
        Print(level, "Pressed E");

        Engine.Press(KeyCode.RightArrow);
        for (int frame = 0; frame < 600 && level.PlayerTwo.transform.position.x < level.Killer.transform.position.x - 0.5f; frame++)
        {
            Engine.Frame();
        }
        Engine.Release(KeyCode.RightArrow);
        level.Killer.gameObject.SendMessage("OnTriggerEnter2D", level.PlayerTwo.GetComponent<Collider2D>());
        Engine.Run(0.5f);
        Print(level, "Player two walked into the killer");

        level.Game.RestartGame();
        Engine.Run(1f);
        Print(level, "Restarted from the game over screen");
    }

    private static void Print(Level level, string step)
    {
        Console.WriteLine($"-- {step}: state {level.GameState.Value}; player one at {level.PlayerOne.transform.position}{(level.LightOne.Value ? " lit" : "")}; player two at {level.PlayerTwo.transform.position}{(level.LightTwo.Value ? " lit" : "")}");
    }
}
