using Assets.Scripting.Variables;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void DeathHitEndsGamePlaysDeathAndPullsBodyDownOtherHitOnlySnaps()
    {
        Level level = Play.Start();
        AudioSource audioOne = level.PlayerOne.GetComponent<AudioSource>();
        AudioSource audioTwo = level.PlayerTwo.GetComponent<AudioSource>();

        level.PlayerTwo.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Wall"), new Vector2(1.5f, 2.5f)));
        Engine.Run(0.5f);
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.Equal(new Vector3(1.5f, 2.5f, 0), level.PlayerTwo.transform.position);
        Assert.Empty(audioTwo.played);

        level.PlayerOne.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Death"), new Vector2(0.5f, 1.5f)));
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);
        Assert.Equal(new Vector3(0.5f, 1.5f, 0), level.PlayerOne.transform.position);
        Assert.Same(level.PlayerOne.deathClip, audioOne.played.Last());
        Engine.Run(0.5f);
        Assert.True(level.PlayerOne.transform.position.y < 1f);
    }

    [Fact]
    public void LightsOutDimsBothForASecondThenGivesTheLightBack()
    {
        Level level = Play.Start();
        GameObject light = level.PlayerOne.GetComponentInChildren<Light2D>().gameObject;

        level.TurnOffTheLights.Value = true;
        Engine.Run(0.5f);
        Assert.False(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.False(light.activeSelf);

        Engine.Run(0.6f);
        Assert.True(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.True(light.activeSelf);
    }
}
