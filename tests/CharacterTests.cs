/*
 * Xunit tests that drive the two characters of a started level and check the results. The tests
 * cover collisions sent to the death monitor, the lights-out flag, movement and light keys, and
 * the killer trigger. Each test starts a fresh level with Play.Start and changes it through
 * Level's shared variables, Unity messages or key presses. It then advances simulated time with
 * Engine.Run or Engine.Frame and reads back positions, variable values, animator parameters and
 * played clips. Two tests rerun a movement with a 1/120 s frame step and require the same
 * distance, so movement must not depend on the frame rate.
 */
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

        // A contact with a collider not named "Death" only snaps character two to the contact
        // point (1.5, 2.5): the game keeps running and no clip is played.
        level.PlayerTwo.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Wall"), new Vector2(1.5f, 2.5f)));
        Engine.Run(0.5f);
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.Equal(new Vector3(1.5f, 2.5f, 0), level.PlayerTwo.transform.position);
        Assert.Empty(audioTwo.played);

        // A collider named "Death" must end the game and play the death clip at once, before any
        // frame runs.
        level.PlayerOne.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Death"), new Vector2(0.5f, 1.5f)));
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);
        Assert.Equal(new Vector3(0.5f, 1.5f, 0), level.PlayerOne.transform.position);
        Assert.Same(level.PlayerOne.deathClip, audioOne.played.Last());
        // Half a second later the body must have dropped below y = 1, starting from the 1.5 it was
        // snapped to.
        Engine.Run(0.5f);
        Assert.True(level.PlayerOne.transform.position.y < 1f);

        // The fall depth from the default frame step is kept so that a second level, run at 120
        // frames per second, can be required to land within 0.25 of it.
        float fall = level.PlayerOne.transform.position.y;
        Level faster = Play.Start();
        // The step is set after Play.Start, so only the frames of the following Engine.Run use
        // 1/120 s.
        Time.deltaTime = 1f / 120f;
        faster.PlayerOne.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Death"), new Vector2(0.5f, 1.5f)));
        Engine.Run(0.5f);
        Assert.InRange(faster.PlayerOne.transform.position.y, fall - 0.25f, fall + 0.25f);
    }

    [Fact]
    public void LightsOutDimsBothForASecondThenGivesTheLightBack()
    {
        Level level = Play.Start();
        GameObject light = level.PlayerOne.GetComponentInChildren<Light2D>().gameObject;

        // Lights-out must clear both light flags and deactivate character one's light object
        // within half a second.
        level.TurnOffTheLights.Value = true;
        Engine.Run(0.5f);
        Assert.False(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.False(light.activeSelf);

        // This brings the total to 1.1 s, past the one second of darkness, so character one's
        // light comes back while character two, which started unlit, stays dark.
        Engine.Run(0.6f);
        Assert.True(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.True(light.activeSelf);
    }

    [Fact]
    public void KeysPushBodiesAndFeedAnimatorAndSteps()
    {
        Level level = Play.Start();
        Animator animOne = level.PlayerOne.GetComponentInChildren<Animator>();
        // D moves character one and the up arrow moves character two in the same run; the
        // unchanged y 0.5 and x 0.5 show that each moves only along its own axis.
        Engine.Press(KeyCode.D);
        Engine.Press(KeyCode.UpArrow);
        Engine.Run(1.2f);

        Assert.True(level.PlayerOne.transform.position.x > 1f);
        Assert.Equal(0.5f, level.PlayerOne.transform.position.y);
        Assert.True(level.PlayerTwo.transform.position.y > 3f);
        Assert.Equal(0.5f, level.PlayerTwo.transform.position.x);
        // Character one's animator must read Horizontal 1, Vertical 0, not Idle and not Dark,
        // while the unlit character two has Dark set.
        Assert.Equal(1f, animOne.GetFloat("Horizontal"));
        Assert.Equal(0f, animOne.GetFloat("Vertical"));
        Assert.False(animOne.GetBool("Idle"));
        Assert.False(animOne.GetBool("Dark"));
        Assert.True(level.PlayerTwo.GetComponentInChildren<Animator>().GetBool("Dark"));
        // 1.2 s of walking must produce exactly two step sounds.
        Assert.Equal(2, level.PlayerOne.GetComponent<AudioSource>().played.Count);

        // The same walk at 120 frames per second must cover the same distance within 0.1.
        float distance = level.PlayerOne.transform.position.x;
        Level faster = Play.Start();
        Time.deltaTime = 1f / 120f;
        Engine.Press(KeyCode.D);
        Engine.Run(1.2f);
        Assert.InRange(faster.PlayerOne.transform.position.x, distance - 0.1f, distance + 0.1f);
    }

    [Fact]
    public void SinglePlayerMovesOnlyTheLitCharacterOnEitherKeys()
    {
        // In the single-player scene the up arrow moves the lit character one, and character two
        // stays at its start height of 2.5.
        Level level = Play.Start(scene: "Level1_SP");
        Engine.Press(KeyCode.UpArrow);
        Engine.Run(0.5f);

        Assert.True(level.PlayerOne.transform.position.y > 0.6f);
        Assert.Equal(2.5f, level.PlayerTwo.transform.position.y);
    }

    [Fact]
    public void LightKeysPassTheLightAndSwapMaterials()
    {
        GameObject lightOne = null;
        GameObject lightTwo = null;
        // GetComponentInChildren skips inactive objects by default, so both light objects are
        // fetched in build, before startup deactivates character two's light.
        Level level = Play.Start(l =>
        {
            lightOne = l.PlayerOne.GetComponentInChildren<Light2D>().gameObject;
            lightTwo = l.PlayerTwo.GetComponentInChildren<Light2D>().gameObject;
        });
        SpriteRenderer spriteOne = level.PlayerOne.GetComponentInChildren<SpriteRenderer>();
        SpriteRenderer spriteTwo = level.PlayerTwo.GetComponentInChildren<SpriteRenderer>();
        // At start, character two is unlit: it has the Unlit material and an inactive light.
        Assert.Same(level.Unlit, spriteTwo.material);
        Assert.False(lightTwo.activeSelf);

        // E passes the light from one to two, swapping the flags, materials and active light
        // objects; right Control passes it back.
        Play.Tap(KeyCode.E);
        Engine.Frame();
        Assert.False(level.LightOne.Value);
        Assert.True(level.LightTwo.Value);
        Assert.Same(level.Unlit, spriteOne.material);
        Assert.Same(level.Lit, spriteTwo.material);
        Assert.False(lightOne.activeSelf);
        Assert.True(lightTwo.activeSelf);

        Play.Tap(KeyCode.RightControl);
        Engine.Frame();
        Assert.True(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.Same(level.Lit, spriteOne.material);
    }

    [Fact]
    public void EqualLightStatesAtStartGiveTheLightToCharacterOne()
    {
        // When both characters start with the light, character one must keep it and a warning must
        // be logged.
        Level level = Play.Start(l => l.PlayerTwo.startsWithLight = true);

        Assert.True(level.LightOne.Value);
        Assert.False(level.LightTwo.Value);
        Assert.Contains("Warning: LightStateManagement LighState BoolVariables Identical!", Engine.log);
    }

    [Fact]
    public void KillerDimsAndEndsTheGameForCharactersOnly()
    {
        Level level = Play.Start();
        // A non-character collider entering the killer must change nothing.
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<CircleCollider2D>();
        Play.Enter(level.Killer, rock.transform);
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Assert.False(level.TurnOffTheLights.Value);

        // Only a character ends the game, turns the lights off and has its death clip played.
        Play.Enter(level.Killer, level.PlayerTwo);
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);
        Assert.True(level.TurnOffTheLights.Value);
        Assert.Same(level.PlayerTwo.deathClip, level.PlayerTwo.GetComponent<AudioSource>().played.Last());
    }

    [Fact]
    public void DeathMonitorSnapsAlongTheLargerAxisTieVerticalFlooringNegatives()
    {
        Level level = Play.Start();
        Transform player = level.PlayerOne.transform;

        // The three cases run on one character. Each expected position is one unit from the
        // previous one along the axis with the larger offset: (-0.9, 0.3) moves x to -0.5, and
        // (0.2, -0.6) moves y to -0.5. The tie (0.4, 0.4) goes vertical and brings y back to 0.5.
        foreach (var (hit, expected) in new[]
        {
            (new Vector2(-0.9f, 0.3f), new Vector3(-0.5f, 0.5f, 0)),
            (new Vector2(0.2f, -0.6f), new Vector3(-0.5f, -0.5f, 0)),
            (new Vector2(0.4f, 0.4f), new Vector3(-0.5f, 0.5f, 0)),
        })
        {
            // The contact point is the current position plus the offset, so each case starts where
            // the previous one left the character.
            level.PlayerOne.deathMonitor.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Wall"), (Vector2)player.position + hit));
            Assert.Equal(expected, player.position);
        }
        // Snapping against walls must never end the game.
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
    }
}
