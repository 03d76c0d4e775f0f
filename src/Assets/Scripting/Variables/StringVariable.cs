/*
 * Holds a shared string in an asset, shown on screen by CanvasTextSetter.
 */
using UnityEngine;

namespace Assets.Scripting.Variables
{
    [CreateAssetMenu(menuName = "Variables/StringVariable")]
    public class StringVariable : ScriptableObject
    {
        public string Value;
    }
}
