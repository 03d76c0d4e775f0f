/*
 * Xunit tests for step-on pads and what they set off: sequence buttons, a door opened by a solved
 * sequence, plates driving tile changes, a bool pad, and the arrow spawner. The helpers Button and
 * Tile build configured components. The tests wire these up in Play.Start's callback and deliver
 * trigger contacts through Play.Enter and Play.Exit. They then check tilemap cells, variable
 * values, played clips and the "Arrow started" log lines.
 */
using Assets.Scripting.Variables;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class TriggerTests
{
    /// <summary>
    /// Builds a pad that adds its one character to the given sequence asset when a character steps
    /// on it.
    /// </summary>
    private static StepOnTrigger_Sequence Button(char character, SequenceVariable sequence)
    {
        StepOnTrigger_Sequence button = new GameObject("Button " + character).AddComponent<StepOnTrigger_Sequence>();
        button.sequenceCharacter = character;
        button.targetSequence = sequence;
        return button;
    }

    [Fact]
    public void SolvedSequenceOpensDoorAndCanBeSolvedAgainAfterCheckpoint()
    {
        // The door is a sequence-linked pad whose Wall tile action clears its tile when triggered
        // and puts it back when untriggered.
        SequenceVariable sequence = ScriptableObject.CreateInstance<SequenceVariable>();
        sequence.targetSequence = "ab";
        StepOnTrigger_Sequence a = null;
        StepOnTrigger_Sequence b = null;
        Tilemap walls = null;
        Level level = Play.Start(l =>
        {
            walls = Play.Tilemap("Wall");
            StepOnTrigger_BySequence linked = new GameObject("Door").AddComponent<StepOnTrigger_BySequence>();
            linked.sequence = sequence;
            TileChangeAction door = Level.Child(linked.gameObject, "Wall").AddComponent<TileChangeAction>();
            door.targetGrid = GridType.Wall;
            door.OnTriggerEnterSetState = false;
            door.OnTriggerExitSetState = true;
            door.tile = ScriptableObject.CreateInstance<TileBase>();
            a = Button('a', sequence);
            b = Button('b', sequence);
        });
        AudioSource audio = level.Audio.GetComponent<AudioSource>();
        Vector3Int cell = new Vector3Int(0, 0, 0);
        // The door's child stays at the origin, so the wall tile must be in cell (0, 0, 0) before
        // the sequence is solved.
        Assert.NotNull(walls.GetTile(cell));

        for (int attempt = 0; attempt < 2; attempt++)
        {
            // Even with the repeated 'a', stepping 'a' then 'b' must solve "ab", open the door and
            // play the button-press sound.
            Play.Enter(a, level.PlayerOne);
            Play.Enter(a, level.PlayerOne);
            Play.Enter(b, level.PlayerTwo);
            Engine.Frame();
            Assert.Null(walls.GetTile(cell));
            Assert.Same(level.Audio.buttonPress, audio.played.Last());

            // Loading a checkpoint must close the door again and play the fail sound; the second
            // pass of the loop shows the sequence can then be solved again.
            level.Game.LoadCheckpoint();
            Engine.Frame();
            Assert.NotNull(walls.GetTile(cell));
            Assert.Same(level.Audio.buttonFail, audio.played.Last());
        }
    }

    /// <summary>
    /// Adds to owner a tile action on the given grid, with a fresh tile asset, placed at a world
    /// position that selects its cell.
    /// </summary>
    private static TileChangeAction Tile(GameObject owner, GridType grid, Vector3 position)
    {
        TileChangeAction action = owner.AddComponent<TileChangeAction>();
        action.targetGrid = grid;
        action.tile = ScriptableObject.CreateInstance<TileBase>();
        action.transform.position = position;
        return action;
    }

    [Fact]
    public void PlateTriggersActionsOnItAndUnderItWithDoorSound()
    {
        StepOnTrigger plate = null;
        Tilemap floor = null;
        Level level = Play.Start(l =>
        {
            floor = Play.Tilemap("Floor");
            // The plate carries one tile action itself and one on a child, both starting off;
            // entering must set both cells, (2, 0) and (3, 0), and play the open-doors sound, and
            // exiting must clear them.
            plate = new GameObject("Plate").AddComponent<StepOnTrigger>();
            plate.soundOfOpeningDoors = true;
            Tile(plate.gameObject, GridType.Floor, new Vector3(2.5f, 0.5f, 0)).StartState = false;
            Tile(Level.Child(plate.gameObject, "Bridge"), GridType.Floor, new Vector3(3.5f, 0.5f, 0)).StartState = false;
        });
        Vector3Int[] cells = { new Vector3Int(2, 0, 0), new Vector3Int(3, 0, 0) };
        Assert.All(cells, cell => Assert.Null(floor.GetTile(cell)));

        Play.Enter(plate, level.PlayerOne);
        Assert.All(cells, cell => Assert.NotNull(floor.GetTile(cell)));
        Assert.Same(level.Audio.openDoors, level.Audio.GetComponent<AudioSource>().played.Last());
        Play.Exit(plate, level.PlayerOne);
        Assert.All(cells, cell => Assert.Null(floor.GetTile(cell)));
    }

    [Fact]
    public void TileChangeAppliesStartStateAndTriggersAtTheFlooredCell()
    {
        TileChangeAction action = null;
        Tilemap death = null;
        Play.Start(l =>
        {
            death = Play.Tilemap("Death");
            // The position (-0.2, 1.7) must map to cell (-1, 1): x goes down past zero to -1
            // rather than toward zero.
            action = Tile(new GameObject("Spikes"), GridType.Death, new Vector3(-0.2f, 1.7f, 0));
            action.OnTriggerEnterSetState = false;
            action.OnTriggerExitSetState = true;
        });
        Vector3Int cell = new Vector3Int(-1, 1, 0);
        Assert.Same(action.tile, death.GetTile(cell));

        // Trigger with a null argument applies the enter state (clears the tile), and UnTrigger
        // applies the exit state (restores it).
        action.Trigger(null);
        Assert.Null(death.GetTile(cell));
        action.UnTrigger(null);
        Assert.Same(action.tile, death.GetTile(cell));
    }

    [Fact]
    public void BoolPadSetsWhileACharacterStandsOnItAndKeepsALock()
    {
        StepOnTrigger_BoolVariable pad = null;
        Level level = Play.Start(l =>
        {
            // GameWon is set true before start-up, yet it must read false once start-up is done.
            l.GameWon.Value = true;
            pad = new GameObject("Exit").AddComponent<StepOnTrigger_BoolVariable>();
            pad.variable = l.GameWon;
            pad.onUnTrigger = false;
        });
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<CircleCollider2D>();
        Assert.False(level.GameWon.Value);

        // The rock is not a character, so neither its entry nor its exit changes the flag; only
        // character one sets it and clears it again.
        Play.Enter(pad, rock.transform);
        Assert.False(level.GameWon.Value);
        Play.Enter(pad, level.PlayerOne);
        Assert.True(level.GameWon.Value);
        Play.Exit(pad, rock.transform);
        Assert.True(level.GameWon.Value);
        Play.Exit(pad, level.PlayerOne);
        Assert.False(level.GameWon.Value);

        // Once locked, the flag must stay false even when a character steps on the pad.
        level.GameWon.LockVariable = true;
        Play.Enter(pad, level.PlayerOne);
        Assert.False(level.GameWon.Value);
    }

    [Fact]
    public void SequenceVoidsWrongStepsOnlyWithVoidOnErrorAndLocksWhenDone()
    {
        SequenceVariable sequence = ScriptableObject.CreateInstance<SequenceVariable>();
        sequence.targetSequence = "abc";
        StepOnTrigger_Sequence[] buttons = null;
        Level level = Play.Start(l => buttons = new[] { Button('a', sequence), Button('b', sequence), Button('c', sequence) });

        // With "abc" as the target, 'a' then 'c' voids the progress back to "".
        Play.Enter(buttons[0], level.PlayerOne);
        Play.Enter(buttons[2], level.PlayerOne);
        Assert.Equal("", sequence.currentSequence);

        // With voidOnError off, the wrong 'c' is dropped and "a" is kept.
        sequence.voidOnError = false;
        Play.Enter(buttons[0], level.PlayerOne);
        Play.Enter(buttons[2], level.PlayerOne);
        Assert.Equal("a", sequence.currentSequence);

        sequence.voidOnError = true;
        // With voidOnError back on, 'b' and 'c' complete "abc"; the final 'a' must change nothing,
        // since a finished sequence stays locked.
        Play.Enter(buttons[1], level.PlayerOne);
        Play.Enter(buttons[2], level.PlayerOne);
        Play.Enter(buttons[0], level.PlayerOne);
        Assert.Equal("abc", sequence.currentSequence);
    }

    [Fact]
    public void ArrowSpawnerFiresOneStreamWhileRunningAndArrowsDieByDistanceOrContact()
    {
        // The prefab's arrows move at speed 2. The first one comes after 0.5 s, the next every 0.5
        // s, and each dies after travelling 1.5.
        ArrowSpawner spawner = null;
        Level level = Play.Start(l =>
        {
            GameObject prefab = new GameObject("Arrow");
            prefab.AddComponent<ArrowMovement>().GameState = l.GameState;
            Engine.MakePrefab(prefab);
            spawner = new GameObject("Spawner").AddComponent<ArrowSpawner>();
            spawner.GameState = l.GameState;
            spawner.prefab = prefab;
            spawner.speed = 2;
            spawner.startArrowPause = 0.5f;
            spawner.pauseArrow = 0.5f;
            spawner.distanceTraveledToDeath = 1.5f;
        });
        // Counts spawned arrows by the log line each arrow writes when it starts.
        int Spawned() => Engine.log.Count(line => line == "Log: Arrow started");

        // Triggering twice must still give one stream: exactly one arrow by 0.55 s.
        spawner.Trigger(null);
        spawner.Trigger(null);
        Engine.Run(0.55f);
        Assert.Equal(1, Spawned());
        ArrowMovement first = spawner.GetComponentInChildren<ArrowMovement>();

        // While paused, no new arrow is spawned and the first one does not move.
        level.GameState.Pause();
        float x = first.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(1, Spawned());
        Assert.Equal(x, first.transform.position.x);

        // After resuming, 0.5 s brings the second arrow and moves the first by about 2 × 0.5 = 1.
        // Its travel is then about 0.1 + 1.0 = 1.1, still under 1.5. After 0.3 s more it reaches
        // about 1.7, and the arrow must be inactive.
        level.GameState.Run();
        Engine.Run(0.5f);
        Assert.Equal(2, Spawned());
        Assert.InRange(first.transform.position.x - x, 0.9f, 1.1f);
        Engine.Run(0.3f);
        Assert.False(first.gameObject.activeSelf);

        ArrowMovement second = spawner.GetComponentInChildren<ArrowMovement>();
        // Touching character one must deactivate the second arrow by the next frame.
        Play.Enter(second, level.PlayerOne);
        Engine.Frame();
        Assert.False(second.gameObject.activeSelf);

        // UnTrigger stops the stream: no new arrow appears in the next second.
        spawner.UnTrigger(null);
        Engine.Run(1f);
        Assert.Equal(2, Spawned());

        // A spawner marked activeOnStart, added after start-up, must fire exactly one arrow within
        // 2.1 s, bringing the count to 3.
        ArrowSpawner onStart = new GameObject("OnStart").AddComponent<ArrowSpawner>();
        onStart.GameState = level.GameState;
        onStart.prefab = spawner.prefab;
        onStart.activeOnStart = true;
        Engine.Run(2.1f);
        Assert.Equal(3, Spawned());
    }
}
