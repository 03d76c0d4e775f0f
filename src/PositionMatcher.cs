/*
 * Makes this object follow SourceTransform's world position on every axis that is not ignored. It
 * also shifts its direct children from their starting local positions by up to three float
 * variables. Start records those children and their positions once. Update moves this object
 * first, then sets each child to its default plus the offset.
 */
using Assets.Scripting.Variables;
using System.Linq;
using UnityEngine;

public class PositionMatcher : MonoBehaviour
{
    public Transform SourceTransform;
    public bool ignoreX = true;
    public bool ignoreY;
    public bool ignoreZ = true;
    public FloatVariable XChildPositionModifies;
    public FloatVariable YChildPositionModifies;
    public FloatVariable ZChildPositionModifies;
    public bool XChildModifier_negate;
    public bool YChildModifier_negate;
    public bool ZChildModifier_negate;
    private Vector3[] childDefaultLocalPositions;
    private Transform[] childTransforms;

    // Start is called before the first frame update
    void Start()
    {
        // Includes this transform at index 0, which the loop in Update skips, and the direct
        // children, which carry their own children along.
        childTransforms = transform.GetComponentsInChildren<Transform>().Where(x => x == transform || x.parent == transform).ToArray();
        childDefaultLocalPositions = childTransforms.Select(x => x.localPosition).ToArray();
    }

    // Update is called once per frame
    void Update()
    {
        var pos = SourceTransform.position;

        if (ignoreX)
        {
            // An ignored axis keeps this object's own value, so with the defaults only y follows
            // the source.
            pos.x = transform.position.x;
        }

        if (ignoreY)
        {
            pos.y = transform.position.y;
        }

        if (ignoreZ)
        {
            pos.z = transform.position.z;
        }

        transform.position = pos;

        Vector3 childPosOffset = Vector3.zero;
        if (XChildPositionModifies != null)
        {
            // A null variable leaves the offset on that axis at zero. With YChildPositionModifies
            // at 2 and its negate flag set, each child sits 2 below its default local y.
            childPosOffset.x = XChildModifier_negate ? -XChildPositionModifies.Value : XChildPositionModifies.Value;
        }

        if (YChildPositionModifies != null)
        {
            childPosOffset.y = YChildModifier_negate ? -YChildPositionModifies.Value : YChildPositionModifies.Value;
        }

        if (ZChildPositionModifies != null)
        {
            childPosOffset.z = ZChildModifier_negate ? -ZChildPositionModifies.Value : ZChildPositionModifies.Value;
        }

        for (int i = 1; i < childTransforms.Length; i++)
        {
            // Offsets are added to the recorded defaults rather than to the current positions, so
            // they do not build up frame after frame. Only children present at Start are moved.
            childTransforms[i].localPosition = childDefaultLocalPositions[i] + childPosOffset;
        }
    }
}
