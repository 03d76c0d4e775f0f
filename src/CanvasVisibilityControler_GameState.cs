/*
 * Enables the Canvas on the same object only while the shared game state equals VisibleWhen,
 * checked every frame.
 */
using Assets.Scripting.Variables;
using UnityEngine;

public class CanvasVisibilityControler_GameState : MonoBehaviour
{
    Canvas canvas;
    public GameStateVariable GameState;
    /// <summary>
    /// Defaults to Ended, so by default the canvas appears once the game is over.
    /// </summary>
    public GameStateEnum VisibleWhen = GameStateEnum.Ended;
    public bool ForceStateOnstart = false;
    public bool StateAtStart = true;
    void Start()
    {
        canvas = GetComponent<Canvas>();
    }

    // Update is called once per frame
    void Update()
    {
        canvas.enabled = GameState.Value == VisibleWhen;
    }
}
