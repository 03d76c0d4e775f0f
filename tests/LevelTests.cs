/*
 * Xunit tests for scene-level flow: menu buttons switching scenes, start-up wiring, logged setup
 * errors, pausing with Escape, checkpoints and restart, the countdown, and winning. Each test
 * starts a scene with Play.Start, often adding or breaking objects in the build callback. It then
 * drives the game through Level's shared variables, the methods on level.Game and key taps.
 * Finally it checks the game state, character positions and lines in Engine.log.
 */
using Assets.Scripting.Variables;
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

public class LevelTests
{
    [Fact]
    public void MenuButtonsLoadLevelsAndQuit()
    {
        // The menu scene's single-player button must load Level1_SP and mark character one as
        // single player; the scene name is checked after an Engine.Frame.
        Level level = Play.Start(scene: "MainMenu");
        level.Menu.ButtonStartSingle();
        Engine.Frame();
        Assert.Equal("Level1_SP", SceneManager.GetActiveScene().name);
        Assert.True(level.PlayerOne.isSinglePlayer);

        // Going back to the menu and pressing the normal start loads Level1 with single player
        // off.
        level.Game.LoadMainMenu();
        Engine.Frame();
        level.Menu.ButtonStart();
        Engine.Frame();
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.False(level.PlayerOne.isSinglePlayer);

        // Quit needs no frame: Engine.quit is set by the call itself.
        level.Menu.ButtonQuit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelStartRunsWithPlayersCheckpointsAndMonster()
    {
        // After start-up the game must be running, with the checkpoints at heights 0.5 and 2.5,
        // the game manager holding the same two characters, and no line in the log starting with
        // "Error".
        Level level = Play.Start();

        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.Equal(0.5f, level.CheckpointOne.Value.y);
        Assert.Equal(2.5f, level.CheckpointTwo.Value.y);
        Assert.Same(level.PlayerOne, level.Game.playerOne);
        Assert.Same(level.PlayerTwo, level.Game.playerTwo);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Error"));
    }

    [Fact]
    public void HarmlessMistakesLogTheirErrors()
    {
        // The callback untags character two, adds a Floor tilemap but no Death one, a tile action,
        // and a plate with nothing to trigger. Start-up still completes, and each mistake leaves
        // its own error line.
        Play.Start(l =>
        {
            l.PlayerTwo.gameObject.tag = "Untagged";
            Play.Tilemap("Floor");
            new GameObject("Spikes").AddComponent<TileChangeAction>();
            new GameObject("Plate").AddComponent<StepOnTrigger>();
        });

        Assert.Contains("Error: GameManagement Player Two missing!", Engine.log);
        Assert.Contains("Error: Spikes error finding grid: Cannot find Tilemap named: Death", Engine.log);
        Assert.Contains("Error: Plate n actions to trigger found!", Engine.log);
    }

    [Fact]
    public void EscapePausesCharactersAndMonsterAndResumeRuns()
    {
        Level level = Play.Start();
        // While paused, holding D moves nothing and the monster modifier is frozen.
        Play.Tap(KeyCode.Escape);
        Assert.Equal(GameStateEnum.Paused, level.GameState.Value);
        float monster = level.ModifierOne.Value;
        Engine.Press(KeyCode.D);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, level.PlayerOne.transform.position.x);
        Assert.Equal(monster, level.ModifierOne.Value);

        // D is still held, so the two frames of this Tap already move character one after the game
        // resumes.
        Play.Tap(KeyCode.Escape);
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.True(level.PlayerOne.transform.position.x > 0.5f);
        // ResumeGame from a paused state must also return the game to Running.
        Play.Tap(KeyCode.Escape);
        level.Game.ResumeGame();
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
    }

    [Fact]
    public void CheckpointLoadsSavedPointsAndRestartGameGoesBackOnce()
    {
        // The checkpoint and its two target children are built in the callback, so they exist
        // before the first Awake and Start; stepping on it saves (4.5, 0.5) and (4.5, 2.5).
        StepOnTrigger_Checkpoint checkpoint = null;
        Level level = Play.Start(l =>
        {
            checkpoint = new GameObject("Checkpoint").AddComponent<StepOnTrigger_Checkpoint>();
            checkpoint.CheckpointOne = l.CheckpointOne;
            checkpoint.CheckpointTwo = l.CheckpointTwo;
            checkpoint.TransformOne = Level.Child(checkpoint.gameObject, "One").transform;
            checkpoint.TransformTwo = Level.Child(checkpoint.gameObject, "Two").transform;
            checkpoint.TransformOne.position = new Vector3(4.5f, 0.5f, 0);
            checkpoint.TransformTwo.position = new Vector3(4.5f, 2.5f, 0);
        });
        CircleCollider2D monitor = level.PlayerOne.deathMonitor.GetComponent<CircleCollider2D>();
        Play.Enter(checkpoint, level.PlayerOne);
        // The wall contact moves character one away from the saved point, so the load has
        // something to restore; ending the game must disable the death monitor's collider.
        level.PlayerOne.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Wall"), new Vector2(1.5f, 0.5f)));
        level.GameState.Value = GameStateEnum.Ended;
        Assert.False(monitor.enabled);

        // Loading must set the game running, reset the monster modifier to 0, re-enable the
        // collider and put both characters on the checkpoint.
        level.Game.LoadCheckpoint();
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.Equal(0f, level.ModifierOne.Value);
        Assert.True(monitor.enabled);
        Assert.Equal(new Vector3(4.5f, 0.5f, 0), level.PlayerOne.transform.position);
        Assert.Equal(new Vector3(4.5f, 2.5f, 0), level.PlayerTwo.transform.position);

        // Two restarts in a row must log "Restarting" only once. The characters are still on the
        // checkpoint after 0.4 s and back at the start after 0.6 s, so the restart takes effect
        // between the two.
        level.Game.RestartGame();
        level.Game.RestartGame();
        Engine.Run(0.4f);
        Assert.Equal(4.5f, level.PlayerOne.transform.position.x);
        Engine.Run(0.2f);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0), level.PlayerOne.transform.position);
        Assert.Equal(new Vector3(0.5f, 2.5f, 0), level.PlayerTwo.transform.position);
        Assert.Single(Engine.log, line => line.Contains("Restarting"));
    }

    [Fact]
    public void CountdownWritesTimeLeftStandsStillWhilePausedAndEndsTheGame()
    {
        Level level = Play.Start();
        Assert.Equal("04:59", level.TimeLeft.Value);

        TimeManagement time = UnityEngine.Object.FindObjectsOfType<TimeManagement>().Single();
        // With a length of 0.5 s, the pause spans 0.7 s of real time, yet the game must still be
        // running after resuming, so paused time is not counted.
        time.gameLength = TimeSpan.FromSeconds(0.5);
        Play.Tap(KeyCode.Escape);
        Thread.Sleep(700);
        Play.Tap(KeyCode.Escape);
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);

        // A zero length must end the game on the next frame.
        time.gameLength = TimeSpan.Zero;
        Engine.Frame();
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);
    }

    [Fact]
    public void WinWhileRunningButNeverOverAGameOver()
    {
        Level level = Play.Start();
        // GameWon is ignored once the game has ended. Setting Running again lets the still-true
        // flag switch the state to Won on the next frame.
        level.GameState.Value = GameStateEnum.Ended;
        level.GameWon.Value = true;
        Engine.Frame();
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);

        level.GameState.Value = GameStateEnum.Running;
        Engine.Frame();
        Assert.Equal(GameStateEnum.Won, level.GameState.Value);
    }
}
