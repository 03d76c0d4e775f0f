/*
 * Defines the interface that trigger scripts call when something enters or leaves.
 */
using UnityEngine;

public enum GridType
{
    Floor,
    Death,
    Wall,
}

public interface IActionable
{
    void Trigger(Collider2D collider);
    void UnTrigger(Collider2D collider);


}
