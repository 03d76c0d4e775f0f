using Assets.Scripting.Variables;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelStartRunsWithPlayersCheckpointsAndMonster()
    {
        Level level = Play.Start();

        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.Equal(0.5f, level.CheckpointOne.Value.y);
        Assert.Equal(2.5f, level.CheckpointTwo.Value.y);
        Assert.Same(level.PlayerOne, level.Game.playerOne);
        Assert.Same(level.PlayerTwo, level.Game.playerTwo);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Error"));
    }
}
