/*
 * Holds a shared Vector3 in an asset; StepOnTrigger_Checkpoint writes checkpoint positions into
 * it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variables/Vector3Variable")]

public class Vector3Variable : ScriptableObject
{
    public Vector3 Value;
}
