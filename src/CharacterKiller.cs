/*
 * Kills any character whose collider enters this trigger and raises the flag that turns off the
 * lights.
 */
using Assets.Scripting.Variables;
using UnityEngine;

public class CharacterKiller : MonoBehaviour
{
    public BoolVariable TurnOffTheLights;
    void OnTriggerEnter2D(Collider2D col)
    {
        CharacterControler cc = null;

        Debug.Log(col.gameObject.name);
        if (col.gameObject.TryGetComponent(out cc))
        {
            // LightStateManagement reads this flag and darkens both characters for a second.
            TurnOffTheLights.Value = true;
            cc.CollisionReport(gameObject);
        }
    }
}
