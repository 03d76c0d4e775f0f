/*
 * Sets a shared BoolVariable when a collider carrying a CharacterControler enters or leaves this
 * trigger, writing onTrigger on enter and onUnTrigger on exit.
 */
using UnityEngine;

public class StepOnTrigger_BoolVariable : MonoBehaviour
{
    public Assets.Scripting.Variables.BoolVariable variable;

    public bool setOnstart = true;
    public bool valueOnStart = false;

    public bool onTrigger = true;
    public bool onUnTrigger = true;
    void Start()
    {
        if (variable == null)
        {
            Debug.LogError(name + " missing variable!");
        }
        if (setOnstart)
        {
            // Resets the shared asset at scene start; a locked BoolVariable keeps LockedValue
            // instead.
            variable.Value = valueOnStart;
        }

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Only colliders carrying a CharacterControler change the variable.
        if (col.GetComponent<CharacterControler>() == null)
        {
            return; // missing char
        }
        variable.Value = onTrigger;
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<CharacterControler>() == null)
        {
            return; // missing char
        }
        variable.Value = onUnTrigger;
    }
}
