/*
 * Runs the level by setting the game running, keeping a checkpoint for each player, toggling pause
 * with Escape and marking the game won when gameWon turns true. Start finds both players by tag,
 * the monster manager, every sequence trigger and every tile action, then publishes itself as the
 * static instance. LoadCheckpoint sets the state back to running and resets the monster, sequences
 * and tiles. It also re-enables the death colliders and moves both players. RestartGame does the
 * same from the first checkpoints after half a second.
 */
using Assets.Scripting.Variables;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagement : MonoBehaviour
{
    public GameStateVariable GameState;

    public CharacterControler playerOne;
    public CharacterControler playerTwo;

    public Transform firstCheckpointOne;
    public Vector3Variable lastCheckpointOne;

    public Transform firstCheckpointTwo;
    public Vector3Variable lastCheckpointTwo;
    private MonsterManagement monsterManager;
    private StepOnTrigger_BySequence[] stepOnTriggersBySequence;
    private StepOnTrigger_Sequence[] stepOnTriggersSequence;
    private TileChangeAction[] tileActions;
    public static GameManagement instance;

    public BoolVariable gameWon;
    bool restarting = false;

    // Start is called before the first frame update
    void Start()
    {
        GameState.Value = GameStateEnum.Running;
        lastCheckpointOne.Value = firstCheckpointOne.position;
        lastCheckpointTwo.Value = firstCheckpointTwo.position;

        // The tag lookup writes into playerOne through out, replacing any value set in the
        // inspector.
        if (!GameObject.FindGameObjectWithTag("PlayerOne") || !GameObject.FindGameObjectWithTag("PlayerOne").TryGetComponent(out playerOne))
        {
            Debug.LogError(name + " Player One missing!");
        }

        if (!GameObject.FindGameObjectWithTag("PlayerTwo") || !GameObject.FindGameObjectWithTag("PlayerTwo").TryGetComponent(out playerTwo))
        {
            Debug.LogError(name + " Player Two missing!");
        }

        if (!TryGetComponent(out monsterManager))
        {
            Debug.LogError(name + " Monster Manager missing!");
        }

        if (gameWon == null)
        {
            Debug.LogError(name + " game viictory variable missing!");
        }

        stepOnTriggersBySequence = FindObjectsOfType<StepOnTrigger_BySequence>();
        stepOnTriggersSequence = FindObjectsOfType<StepOnTrigger_Sequence>();
        tileActions = FindObjectsOfType<TileChangeAction>();
        // This is set in Start, which for objects in the loaded scene runs before any Update, so
        // CharacterControler can use it when a light toggles.
        instance = this;
    }


    // Update is called once per frame
    void Update()
    {
        // The else-if stops the Escape press that resumes the game from pausing it again in the
        // same frame.
        if (GameState.Value == GameStateEnum.Paused && Input.GetKeyDown(KeyCode.Escape))
        {
            GameState.Run();
        }
        else if (GameState.isRunning() && Input.GetKeyDown(KeyCode.Escape))
        {
            GameState.Pause();
        }

        if (!GameState.isRunning())
            return;

        // The win flag is checked only while the game is running, so it cannot replace a pause or
        // a game over.
        if (gameWon.Value)
        {
            GameState.Value = GameStateEnum.Won;
        }
    }

    public void RestartGame()
    {
        // The flag lets only one restart start while the half-second wait runs; Restart clears it.
        if (!restarting)
        {
            StartCoroutine(RestartDelayed());
            Debug.Log($"{name} Restarting . . .");
            restarting = true;
        }
    }

    public void LoadCheckpoint()
    {
        GameState.Value = GameStateEnum.Running;
        monsterManager.Character1LightPositionModifier.Value = 0f;
        monsterManager.Character2LightPositionModifier.Value = 0f;

        foreach (var item in stepOnTriggersBySequence)
        {
            // The entered sequence is cleared and unlocked so the puzzle starts over.
            item.sequence.currentSequence = string.Empty;
            item.sequence.locked = false;
        }

        foreach (var item in stepOnTriggersSequence)
        {
            item.targetSequence.currentSequence = string.Empty;
            item.targetSequence.locked = false;
        }

        foreach (var item in tileActions)
        {
            // Each tile action writes its StartState again, undoing any triggered changes.
            item.OnStart();
        }

        // CharacterDeathMonitor turned these colliders off on the collision that ended the run.
        playerOne.deathMonitor.gameObject.GetComponent<CircleCollider2D>().enabled = true;
        playerTwo.deathMonitor.gameObject.GetComponent<CircleCollider2D>().enabled = true;

        playerOne.transform.position = lastCheckpointOne.Value;
        playerTwo.transform.position = lastCheckpointTwo.Value;
    }

    public void Restart()
    {
        lastCheckpointOne.Value = firstCheckpointOne.position;
        lastCheckpointTwo.Value = firstCheckpointTwo.position;
        LoadCheckpoint();
        restarting = false;
    }

    IEnumerator RestartDelayed()
    {
        yield return new WaitForSeconds(.5f);
        Restart();
    }

    public void LoadMainMenu()
    {
        // The scene must be in the build settings for the load to succeed.
        SceneManager.LoadScene("MainMenu");
    }

    public void ResumeGame()
    {
        GameState.Run();
    }
}
