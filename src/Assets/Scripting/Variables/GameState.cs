/*
 * Stores the game's state as an int in an IntVariable asset and exposes it as GameStateEnum, with
 * the new Value hiding the base int; Pause, Run and SetGameOver write through it.
 */
using Assets.Scripting.Variables;
using UnityEngine;

namespace Assets.Scripting.Variables
{
    public enum GameStateEnum
    {
        Running, Paused, Ended, Won
    }

    [CreateAssetMenu(menuName = "Variables/GameStateVariable")]
    public class GameStateVariable : IntVariable
    {
        public new GameStateEnum Value
        {
            // Casts the stored int without checking, so an int outside the enum's range, such as
            // 7, yields an unnamed GameStateEnum value.
            get { return (GameStateEnum)base.Value; }
            set
            {
                base.Value = (int)value;
            }
        }
        public void Set(GameStateEnum value)
        {
            Value = value;
        }

        public GameStateEnum Get()
        {
            return Value;
        }

        public void Pause()
        {
            Value = GameStateEnum.Paused;
        }

        public void Run()
        {
            Value = GameStateEnum.Running;
        }

        internal bool isRunning()
        {
            return Value == GameStateEnum.Running;
        }

        internal void SetGameOver()
        {
            Value = GameStateEnum.Ended;
        }
    }
}
