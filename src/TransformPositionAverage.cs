/*
 * Moves this object each frame to the average position of the target Transforms, changing only the
 * axes whose lock flag is false.
 */
using UnityEngine;

public class TransformPositionAverage : MonoBehaviour
{
    public Transform[] TargetTransforms;
    public bool lockX = true;
    public bool lockY = false;
    public bool lockZ = true;
    void Start()
    {

    }

    void Update()
    {
        // With no targets the object stays put, and the division below never divides by zero.
        if (TargetTransforms.Length == 0)
            return;

        Vector3 position = Vector3.zero;
        foreach (var eachTranform in TargetTransforms)
        {
            position += eachTranform.position;
        }
        // Example: targets at y=2 and y=6 give y=4.
        position /= TargetTransforms.Length;
        // Starting from the current position keeps locked axes unchanged; by default only y
        // follows.
        Vector3 currentPosition = transform.position;
        if (!lockX)
        {
            currentPosition.x = position.x;
        }
        if (!lockY)
        {
            currentPosition.y = position.y;
        }
        if (!lockZ)
        {
            currentPosition.z = position.z;
        }

        transform.position = currentPosition;
    }
}
