/*
 * When a collider carrying a CharacterControler enters this trigger, copies the current world
 * positions of two Transforms into two shared Vector3Variable assets as checkpoints.
 */
using UnityEngine;

public class StepOnTrigger_Checkpoint : MonoBehaviour
{
    public Vector3Variable CheckpointOne;
    public Vector3Variable CheckpointTwo;
    public Transform TransformOne;
    public Transform TransformTwo;
    void Start()
    {
        if (TransformOne == null)
        {
            Debug.LogError(name + " TransformOne missing!");
        }
        if (TransformTwo == null)
        {
            Debug.LogError(name + " TransformTwo missing!");
        }
        if (CheckpointOne == null)
        {
            Debug.LogError(name + " CheckpointOne missing!");
        }
        if (CheckpointTwo == null)
        {
            Debug.LogError(name + " CheckpointTwo missing!");
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<CharacterControler>() == null)
        {
            return; // missing char
        }
        Debug.Log(name + " checkpoint positions registered");

        // Positions are read at entry time, so moving TransformOne or TransformTwo later changes
        // what the next entry stores, not what was already stored.
        CheckpointOne.Value = TransformOne.position;
        CheckpointTwo.Value = TransformTwo.position;

    }
}
