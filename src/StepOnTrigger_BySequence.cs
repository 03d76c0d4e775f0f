/*
 * Fires child IActionable components when a shared SequenceVariable becomes complete and unfires
 * them when it stops being complete, polling every frame; it also forwards its own trigger enter
 * and exit.
 */
using UnityEngine;

public class StepOnTrigger_BySequence : MonoBehaviour
{
    public SequenceVariable sequence;
    IActionable[] actions;
    bool lastState = false;
    void Start()
    {
        actions = transform.GetComponentsInChildren<IActionable>();
        if (actions.Length == 0)
        {
            Debug.LogError(name + " n actions to trigger found!");
        }
        // Clears progress and unlocks the asset at Start so no earlier progress stored in it
        // counts; lastState then matches the cleared state.
        sequence.currentSequence = string.Empty;
        sequence.locked = false;
        lastState = sequence.isSequenceCorrect();
    }

    void Update()
    {
        // Acts only on a change: completion calls Trigger(null) on each action, a reset calls
        // UnTrigger(null), and the sound plays once per action.
        if (lastState != sequence.isSequenceCorrect())
        {
            lastState = sequence.isSequenceCorrect();
            if (lastState)
            {
                foreach (var eachLink in actions)
                {
                    eachLink.Trigger(null);
                    AudioMisc.Instance.PlayButtonPress();
                }
            }
            else
            {
                foreach (var eachLink in actions)
                {
                    eachLink.UnTrigger(null);
                    AudioMisc.Instance.PlayButtonFail();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        foreach (var eachLink in actions)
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
