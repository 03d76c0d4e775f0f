/*
 * Tracks progress toward a target character sequence in an asset: SubmitSequence appends
 * characters that keep a prefix of the target, and isSequenceCorrect reports a full match, after
 * which lockOnWin ignores further input.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variables/Sequence")]

public class SequenceVariable : ScriptableObject
{
    public string targetSequence = "";
    public bool voidOnError = true;
    public bool lockOnWin = true;
    public string currentSequence = "";
    internal bool locked = false;

    internal void SubmitSequence(char sequenceCharacter)
    {
        if (locked)
        {
            return;
        }
        if (currentSequence.Length > 0)
        {
            if (sequenceCharacter.Equals(currentSequence[currentSequence.Length - 1]))
            {
                // ignore two in row
                return;
            }
        }
        string test = currentSequence + sequenceCharacter;
        // Example: target "abc", current "a": 'b' gives "ab"; 'c' is not a prefix, so with
        // voidOnError the progress resets to empty, otherwise it stays "a".
        if (targetSequence.StartsWith(test))
        {
            this.currentSequence = test;
        }
        else if (voidOnError)
        {
            this.currentSequence = string.Empty;
        }
        if (lockOnWin && targetSequence.Equals(currentSequence))
        {
            this.locked = true;
        }

    }

    internal bool isSequenceCorrect()
    {
        return targetSequence.Equals(currentSequence);
    }
}
