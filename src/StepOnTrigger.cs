/*
 * Forwards 2D trigger enter and exit events to every IActionable found on this object or its
 * children at Start, optionally playing a door sound on enter.
 */
using UnityEngine;

public class StepOnTrigger : MonoBehaviour
{
    IActionable[] actions;
    public bool soundOfOpeningDoors = false;

    void Start()
    {
        actions = transform.GetComponentsInChildren<IActionable>();
        if (actions.Length == 0)
        {
            Debug.LogError(name + " n actions to trigger found!");
        }
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(soundOfOpeningDoors) {AudioMisc.Instance.PlayOpenDoors();}
        
        // The collider is passed on unfiltered; each action decides what to do with it.
        foreach (IActionable eachLink in actions)
        {
            eachLink.Trigger(col);
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {

        foreach (var eachLink in actions)
        {
            eachLink.UnTrigger(col);
        }
    }
}
