/*
 * Shows or hides the Canvas on the same object each frame from a shared BoolVariable, optionally
 * writing StateAtStart into it once.
 */
using Assets.Scripting.Variables;
using UnityEngine;

public class CanvasVisibilitControler : MonoBehaviour
{
    Canvas canvas;
    public BoolVariable Visible;
    public bool ForceStateOnstart = false;
    public bool StateAtStart = true;
    void Start()
    {
        canvas = GetComponent<Canvas>();
        if(ForceStateOnstart){
            // Goes through Value, so a locked BoolVariable keeps LockedValue instead.
            Visible.Value = StateAtStart;
        }
    }

    // Update is called once per frame
    void Update()
    {
        canvas.enabled = Visible.Value;

    }
}
