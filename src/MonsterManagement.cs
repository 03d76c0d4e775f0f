/*
 * Moves a monster toward the lit character through two float variables, one distance modifier for
 * each character. While the monster is active, the lit character's modifier grows once the other's
 * has fallen back to StartValue. Passing MaxValue ends the game. While it is inactive, both
 * modifiers shrink. A change of lit character plays the attack clip.
 */
using Assets.Scripting.Variables;
using UnityEngine;

public class MonsterManagement : MonoBehaviour
{
    public BoolVariable MonsterActive;
    public BoolVariable Character1LightState;
    public BoolVariable Character2LightState;

    public FloatVariable Character1LightPositionModifier;
    public FloatVariable Character2LightPositionModifier;

    public GameStateVariable GameState;

    public float StartValue;
    public float MaxValue = 4.5f;

    public float SpeedComing = 0.005f;
    public float SpeedLeaving = 0.03f;
    AudioSource monsterAudioSource;
    public AudioClip monsterAttackClip;
    public AudioClip monsterAwayClip;
    private int lastActivePlayer;

    // Use this for initialization
    void Start()
    {
        Character1LightPositionModifier.Value = 0f;
        Character2LightPositionModifier.Value = 0f;

        if (!gameObject.TryGetComponent(out monsterAudioSource))
        {
            Debug.LogError(name + " Monster Audio Manager missing!");
        }
        // The starting lit character is recorded so the attack clip does not play on the first
        // frame.
        if (Character1LightState.Value)
        {
            lastActivePlayer = 1;
        }
        else
        {
            lastActivePlayer = 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameState.isRunning())
            return;

        if (!MonsterActive.Value)
        {
            // While inactive, each modifier falls by SpeedLeaving every frame while it is above
            // StartValue.
            if (Character2LightPositionModifier.Value > StartValue)
            {
               Character2LightPositionModifier.Value -= SpeedLeaving;
            }
            if (Character1LightPositionModifier.Value > StartValue)
            {
               Character1LightPositionModifier.Value -= SpeedLeaving;
            }
            return;
        }

        FloatVariable characterFloatLeaving;
        FloatVariable characterFloatComing;
        int activePlayer;
        if (Character1LightState.Value)
        {
            characterFloatLeaving = Character2LightPositionModifier;
            characterFloatComing = Character1LightPositionModifier;
            activePlayer = 1;
        }
        else
        {
            characterFloatLeaving = Character1LightPositionModifier;
            characterFloatComing = Character2LightPositionModifier;
            activePlayer = 2;
        }

        // Growth waits until the other modifier is back at StartValue. With StartValue 0 and a
        // leaving value of 0.05, it falls to 0.02, then to -0.01, which is clamped to 0, and
        // growth starts the next frame.
        if (characterFloatLeaving.Value > StartValue)
        {
            characterFloatLeaving.Value -= SpeedLeaving;
        }
        else if (characterFloatComing.Value <= MaxValue)
        {
            // The steps are per frame, not per second. From 0 at 0.005 a step, reaching MaxValue
            // 4.5 takes about 900 frames.
            characterFloatComing.Value += SpeedComing;
        }
        if (characterFloatLeaving.Value < StartValue)
        {
            characterFloatLeaving.Value = StartValue;
        }


        // A change of lit character plays the attack clip once.
        if (activePlayer != lastActivePlayer)
        {
            monsterAudioSource.Stop();
            monsterAudioSource.PlayOneShot(monsterAttackClip);
        }

        lastActivePlayer = activePlayer;

        // Death needs the value past MaxValue; growth goes on while the value is at or below it,
        // so a step that lands on MaxValue is followed by one that passes it.
        if (characterFloatComing.Value > MaxValue)
        {
            Debug.Log("Monster killed somebody.");
            // After SetGameOver the game is no longer running, so the early return stops all
            // further changes.
            GameState.SetGameOver();
            monsterAudioSource.Stop();
        }
    }
}
