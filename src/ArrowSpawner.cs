/*
 * Spawns arrow prefabs from this object at a fixed interval while it is triggered and the game is
 * running. Trigger starts one spawning coroutine and UnTrigger stops it. Update keeps the active
 * flag in step with the game state, so a paused game skips spawns while the wait timer keeps
 * going. Each arrow copies its direction, speed and range from the spawner.
 */
using Assets.Scripting.Variables;
using System.Collections;
using UnityEngine;

public class ArrowSpawner : MonoBehaviour, IActionable
{
    public GameStateVariable GameState;
    public GameObject prefab;
    public Vector3 movementDirection = Vector3.right;
    public float speed = 0.1f;
    public float startArrowPause = 2f;
    public float pauseArrow = 1f;
    public float distanceTraveledToDeath = 3f;
    public bool activeOnStart;
    private bool active;
    private Coroutine spawningCorutine;

    public void Trigger(Collider2D collider)
    {
        // The null check stops repeated triggers from starting a second coroutine, which would
        // double the spawn rate.
        if (spawningCorutine == null)
        {
            spawningCorutine = StartCoroutine(SpawnArrows());
        }

        active = true;
    }

    public void UnTrigger(Collider2D collider)
    {
        if (spawningCorutine != null)
        {
            StopCoroutine(spawningCorutine);
        }

        spawningCorutine = null;
        active = false;
    }

    private void Start()
    {
        active = activeOnStart;
        if (activeOnStart)
        {
            // A null collider is passed because Trigger never reads it.
            Trigger(null);
        }
    }

    void Update()
    {
        active = GameState.isRunning();
    }

    IEnumerator SpawnArrows()
    {
        Debug.Log("Coroutine started");
        // With startArrowPause 2 and pauseArrow 1, arrows appear 2, 3, 4 seconds and so on after
        // triggering.
        yield return new WaitForSeconds(startArrowPause);
        while (true)
        {
            if (active)
            {
                // Each arrow is created as a child of the spawner, so it also moves if the spawner
                // moves.
                var instance = Instantiate(prefab, transform).GetComponent<ArrowMovement>();
                instance.movementDirection = movementDirection;
                instance.speed = speed;
                instance.distanceTraveledToDeath = distanceTraveledToDeath;
                Debug.Log("Arrow started");
            }
            yield return new WaitForSeconds(pauseArrow);
        }
    }
}
