/*
 * Moves this object smoothly toward a target and places each object in tenTickles along its own
 * start direction, at a distance set by stepVariable. The min and max positions are computed once
 * in Start from each object's starting local position.
 */
using Assets.Scripting.Variables;
using UnityEngine;

public class HentaiManager : MonoBehaviour
{
    public Transform target;
    public float minDistance;
    public float maxDistance;

    public FloatVariable stepVariable;

    public GameObject[] tenTickles;
    private int count;
    private Vector2[] maxPositions;
    private Vector2[] minPositions;

    // Start is called before the first frame update
    void Start()
    {
        count = tenTickles.Length;
        maxPositions = new Vector2[count];
        minPositions = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            // An object that starts at its parent's origin gets a zero direction and stays there.
            var moveDir = (Vector2)tenTickles[i].transform.localPosition.normalized;
            maxPositions[i] = moveDir * maxDistance;
            minPositions[i] = moveDir * minDistance;
        }
    }

    void FixedUpdate()
    {
        // With a 0.02 s fixed step, this closes 6 percent of the remaining gap each physics step.
        transform.position = Vector3.Lerp(transform.position, target.position, Time.fixedDeltaTime * 3);
        for (int i = 0; i < count; i++)
        {
            // A stepVariable of 0 gives maxDistance and 1 gives minDistance. With distances 1 and
            // 3, a value of 0.25 places the object 1 + 2 × 0.75 = 2.5 out.
            tenTickles[i].transform.localPosition = minPositions[i] + (maxPositions[i] - minPositions[i]) * (1 - stepVariable.Value);
        }
    }
}
