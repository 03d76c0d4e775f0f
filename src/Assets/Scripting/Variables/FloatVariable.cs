/*
 * Holds a single float in an asset so several scripts can share it.
 */
using UnityEngine;

namespace Assets.Scripting.Variables
{
    [CreateAssetMenu(menuName = "Variables/FloatVariable")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}
