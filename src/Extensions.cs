/*
 * Rounds a position down to the integer grid cell that contains it.
 */
using UnityEngine;

public static class Extensions
{
    public static Vector3Int ToGrid(this Vector3 original) {
        // This uses floor rather than a plain cast: -0.5 maps to -1, where (int) would give 0.
        return new Vector3Int((int)System.Math.Floor(original.x), (int)System.Math.Floor(original.y), (int)System.Math.Floor(original.z));
    }
}
