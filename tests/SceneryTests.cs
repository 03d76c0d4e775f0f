/*
 * Xunit tests for the monster, objects that follow transforms, HUD canvases, the audio singleton
 * and the variable assets. The scene tests configure components in Play.Start's build callback and
 * set ScriptableObject variables. They then step frames and check modifier values, transforms,
 * canvas flags and played clips. The last two tests use variable assets on their own, without a
 * scene.
 */
using Assets.Scripting.Variables;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void MonsterLeavesTheUnlitBeforeComingToTheLitAndAttacksOnAChange()
    {
        // The monster starts inactive with both speeds at 0.25, so each frame's change can be read
        // off the modifiers exactly.
        Level level = Play.Start(l =>
        {
            l.MonsterActive.Value = false;
            l.Monster.SpeedComing = 0.25f;
            l.Monster.SpeedLeaving = 0.25f;
        });
        level.ModifierOne.Value = 0.5f;
        level.ModifierTwo.Value = 0.5f;
        Engine.Frame();
        // While inactive, a single frame takes both modifiers from 0.5 down to 0.25.
        Assert.Equal((0.25f, 0.25f), (level.ModifierOne.Value, level.ModifierTwo.Value));

        level.MonsterActive.Value = true;
        Engine.Frame();
        // Once active, the unlit character two's modifier drops to 0 first, and only on the
        // following frame does character one's rise to 0.5.
        Assert.Equal((0.25f, 0f), (level.ModifierOne.Value, level.ModifierTwo.Value));
        Engine.Frame();
        Assert.Equal((0.5f, 0f), (level.ModifierOne.Value, level.ModifierTwo.Value));

        Play.Tap(KeyCode.E);
        Engine.Frame();
        // After the light changes hands, modifier one must read 0.75 and the attack clip must be
        // the only clip the monster has played.
        Assert.Equal(0.75f, level.ModifierOne.Value);
        Assert.Same(level.Monster.monsterAttackClip, level.Monster.GetComponent<AudioSource>().played.Single());
    }

    [Fact]
    public void MonsterPassingMaxValueEndsTheGameAlsoAfterLandingOnIt()
    {
        // Two steps of 0.25 land exactly on the maximum of 0.5, and that must end the game just as
        // passing it would.
        Level level = Play.Start(l =>
        {
            l.Monster.SpeedComing = 0.25f;
            l.Monster.MaxValue = 0.5f;
        });
        Assert.Equal(GameStateEnum.Running, level.GameState.Value);
        Engine.Run(0.05f);
        Assert.Equal(GameStateEnum.Ended, level.GameState.Value);
    }

    [Fact]
    public void MonsterAndCameraFollowTheirTargets()
    {
        // The offset and step variables are created outside the level so that the test can set
        // them after start-up.
        FloatVariable offset = ScriptableObject.CreateInstance<FloatVariable>();
        FloatVariable step = ScriptableObject.CreateInstance<FloatVariable>();
        PositionMatcher matcher = null;
        HentaiManager monster = null;
        TransformPositionAverage camera = null;
        Level level = Play.Start(l =>
        {
            // The row at (5, 0) must take character two's height (2.5) while keeping x 5, and its
            // Eye child, placed at world (5, 1), must end at local (0, 0.5).
            matcher = new GameObject("Row").AddComponent<PositionMatcher>();
            matcher.transform.position = new Vector3(5, 0, 0);
            matcher.SourceTransform = l.PlayerTwo.transform;
            matcher.YChildPositionModifies = offset;
            matcher.YChildModifier_negate = true;
            Level.Child(matcher.gameObject, "Eye").transform.position = new Vector3(5, 1, 0);

            // The monster tracks character two with distances 1 to 3; its height must end between
            // 1 and 2.4, and its one tentacle at x 1 must end at local (2, 0, 0).
            monster = new GameObject("Monster").AddComponent<HentaiManager>();
            monster.target = l.PlayerTwo.transform;
            monster.minDistance = 1;
            monster.maxDistance = 3;
            monster.stepVariable = step;
            monster.tenTickles = new[] { Level.Child(monster.gameObject, "Tentacle") };
            monster.tenTickles[0].transform.position = new Vector3(1, 0, 0);

            // The camera must end at (0, 1.5, 0); 1.5 is midway between the characters' heights of
            // 0.5 and 2.5.
            camera = new GameObject("Camera").AddComponent<TransformPositionAverage>();
            camera.TargetTransforms = new[] { l.PlayerOne.transform, l.PlayerTwo.transform };
        });
        offset.Value = 0.5f;
        step.Value = 0.5f;
        Engine.Run(0.5f);

        Assert.Equal(new Vector3(5, 2.5f, 0), matcher.transform.position);
        Assert.Equal(new Vector3(0, 0.5f, 0), matcher.transform.GetComponentsInChildren<Transform>()[1].localPosition);
        Assert.InRange(monster.transform.position.y, 1f, 2.4f);
        Assert.Equal(new Vector3(2, 0, 0), monster.tenTickles[0].transform.localPosition);
        Assert.Equal(new Vector3(0, 1.5f, 0), camera.transform.position);
    }

    [Fact]
    public void HudMirrorsTextAndShowsCanvasesFromFlagAndState()
    {
        // The hint flag is locked before start-up, and the hint canvas starts hidden. Only after
        // unlocking does setting it true show the canvas.
        BoolVariable visible = ScriptableObject.CreateInstance<BoolVariable>();
        visible.LockVariable = true;
        TextMeshProUGUI text = null;
        Canvas byFlag = null;
        Canvas byState = null;
        Level level = Play.Start(l =>
        {
            CanvasTextSetter setter = new GameObject("Timer").AddComponent<CanvasTextSetter>();
            setter.textVariable = l.TimeLeft;
            text = setter.gameObject.AddComponent<TextMeshProUGUI>();
            CanvasVisibilitControler flag = new GameObject("Hint").AddComponent<CanvasVisibilitControler>();
            flag.Visible = visible;
            flag.ForceStateOnstart = true;
            byFlag = flag.gameObject.AddComponent<Canvas>();
            CanvasVisibilityControler_GameState state = new GameObject("GameOver").AddComponent<CanvasVisibilityControler_GameState>();
            state.GameState = l.GameState;
            byState = state.gameObject.AddComponent<Canvas>();
        });
        // The timer text must mirror TimeLeft right after start-up.
        Assert.Equal(level.TimeLeft.Value, text.text);
        Assert.False(byFlag.enabled);
        Assert.False(byState.enabled);

        visible.LockVariable = false;
        visible.Value = true;
        // Ending the game must show the canvas bound to the game state on the next frame.
        level.GameState.Value = GameStateEnum.Ended;
        Engine.Frame();
        Assert.True(byFlag.enabled);
        Assert.True(byState.enabled);
    }

    [Fact]
    public void OneAudioMiscServesAndEachClipCutsOffTheLast()
    {
        GameObject second = null;
        // A second AudioMisc added during build must be destroyed, leaving the level's own object
        // as Instance.
        Level level = Play.Start(l =>
        {
            second = new GameObject("AudioMisc2");
            second.AddComponent<AudioSource>();
            second.AddComponent<AudioMisc>();
        });
        Assert.True(second == null);
        Assert.Same(level.Audio, AudioMisc.Instance);

        // All three clips must appear in the played list in call order, and the source must still
        // be playing afterwards.
        AudioMisc.Instance.PlayOpenDoors();
        AudioMisc.Instance.PlayButtonPress();
        AudioMisc.Instance.PlayButtonFail();
        AudioSource source = level.Audio.GetComponent<AudioSource>();
        Assert.Equal(new[] { level.Audio.openDoors, level.Audio.buttonPress, level.Audio.buttonFail }, source.played);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void ToggleFlipsAnUnlockedBoolAndForcesALockedOne()
    {
        // On an unlocked flag Toggle flips false to true; once locked, each Toggle leaves it
        // false.
        BoolVariable flag = ScriptableObject.CreateInstance<BoolVariable>();
        flag.Toggle();
        Assert.True(flag.Value);

        flag.LockVariable = true;
        flag.Toggle();
        Assert.False(flag.Value);
        flag.Toggle();
        Assert.False(flag.Value);
    }

    [Fact]
    public void GameStateIsSeenAsItsIntByIntVariableHolders()
    {
        // GameStateVariable can be used as an IntVariable: Won must read as 3, and writing 1 must
        // read back as Paused.
        GameStateVariable state = ScriptableObject.CreateInstance<GameStateVariable>();
        IntVariable asInt = state;
        state.Set(GameStateEnum.Won);
        Assert.Equal(3, asInt.Value);
        asInt.Value = 1;
        Assert.Equal(GameStateEnum.Paused, state.Get());
    }
}
