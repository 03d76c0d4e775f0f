/*
 * Keeps the two characters' light variables opposite, so that outside a blackout one character is
 * lit and the other is dark. Update compares both values with the last recorded ones, and when
 * only one changed it toggles the other to match. When TurnOffTheLights is raised, both lights go
 * off for a second. Character 1 then gets its earlier value back and character 2 gets the
 * opposite.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripting.Variables;

public class LightStateManagement : MonoBehaviour {
    public BoolVariable Character1LightState;
    public BoolVariable Character2LightState;
    private bool Char1LightLastState;
    private bool Char2LightLastState;

    public BoolVariable TurnOffTheLights;
    private bool lightsSnoozed;
    private bool lightMemory;

    // Use this for initialization
    void Start () {
        if (Character1LightState == null)
        {
            Debug.LogError(name + " LighState BoolVariable missing!");
        }

        if (Character2LightState == null)
        {
            Debug.LogError(name + " LighState BoolVariable missing!");
        }

        // Equal start values are replaced with character 1 lit and character 2 dark.
        if (Character1LightState.Value == Character2LightState.Value)
        {
            Debug.LogWarning(name + " LighState BoolVariables Identical!");
            Character1LightState.Value = true;
            Character2LightState.Value = false;
        }

        Char1LightLastState = Character1LightState.Value;
        Char2LightLastState = Character2LightState.Value;
        TurnOffTheLights.Value = false;
    }

    // Update is called once per frame
    void Update () {
        // Nothing is tracked during the blackout, and the last-state fields keep their earlier
        // values.
        if (lightsSnoozed)
            return;

        if(TurnOffTheLights.Value)
        {
            lightsSnoozed = true;
            TurnOffTheLights.Value = false;
            // Only character 1's value is saved, because character 2 comes back as its opposite.
            lightMemory = Character1LightState.Value;
            Character1LightState.Value = false;
            Character2LightState.Value = false;
            StartCoroutine(RestoreLightsAfterASecond());
        }

        else if (Char1LightLastState != Character1LightState.Value || Char2LightLastState != Character2LightState.Value)
        {
            // For example, with last values (true, false), character 1 toggles to false; character
            // 2 did not change, so it toggles to true. If both change in the same frame, neither
            // is toggled.
            if (Char1LightLastState == Character1LightState.Value)
            {
             Character1LightState.Toggle();
            }
            if (Char2LightLastState == Character2LightState.Value)
            {
             Character2LightState.Toggle();
            }
            Char1LightLastState = Character1LightState.Value;
            Char2LightLastState = Character2LightState.Value;
        }
    }

    IEnumerator RestoreLightsAfterASecond()
    {
        Debug.Log("Coroutine started");
        yield return new WaitForSeconds(1f);
        lightsSnoozed = false;
        Character1LightState.Value = lightMemory;
        Character2LightState.Value = !lightMemory;
    }
}
