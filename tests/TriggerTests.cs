using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class TriggerTests
{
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
        Assert.NotNull(walls.GetTile(cell));

        for (int attempt = 0; attempt < 2; attempt++)
        {
            Play.Enter(a, level.PlayerOne);
            Play.Enter(a, level.PlayerOne);
            Play.Enter(b, level.PlayerTwo);
            Engine.Frame();
            Assert.Null(walls.GetTile(cell));
            Assert.Same(level.Audio.buttonPress, audio.played.Last());

            level.Game.LoadCheckpoint();
            Engine.Frame();
            Assert.NotNull(walls.GetTile(cell));
            Assert.Same(level.Audio.buttonFail, audio.played.Last());
        }
    }
}
