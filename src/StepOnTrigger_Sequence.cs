/*
 * Submits this object's sequenceCharacter to a shared SequenceVariable and plays a button sound
 * whenever any collider enters its trigger.
 */
using UnityEngine;

public class StepOnTrigger_Sequence : MonoBehaviour
{
    public char sequenceCharacter = 'a';
    public SequenceVariable targetSequence;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        targetSequence.SubmitSequence(sequenceCharacter);
        AudioMisc.Instance.PlayButtonPress();
    }
    void OnTriggerExit2D(Collider2D col)
    {

    }
}
