/*
 * Holds a single int in an asset so several scripts can share it; GameStateVariable builds on it.
 */
using UnityEngine;

namespace Assets.Scripting.Variables
{
    [CreateAssetMenu(menuName = "Variables/IntVariable")]
    public class IntVariable : ScriptableObject
    {
        public int Value;
    }
}
