/*
 * Stores a shared boolean in a ScriptableObject asset that scene scripts read and write through
 * Value, Set or Toggle; while LockVariable is set, every write stores LockedValue instead.
 */
using UnityEngine;

namespace Assets.Scripting.Variables
{
    [CreateAssetMenu(menuName = "Variables/BoolVariable")]

    public class BoolVariable : ScriptableObject
    {
        [SerializeField]
        private bool CurrentValue;
        public bool LockVariable;
        public bool LockedValue;

        public bool Value
        {
            get { return Get(); }
            set
            {
                Set(value);
            }
        }

        public void Set(bool value)
        {
            // Locking takes effect only on the next write: Get returns whatever was stored last
            // until Set or Toggle runs.
            if (LockVariable)
            {
                CurrentValue = LockedValue;
            }
            else
            {
                CurrentValue = value;
            }
        }

        public void Toggle()
        {
            if (LockVariable)
            {
                CurrentValue = LockedValue;
            }
            else
            {
                CurrentValue = !CurrentValue;
            }
        }
        public bool Get()
        {
            return CurrentValue;
        }
    }
}
