/*
 * Copies a StringVariable into the TextMeshProUGUI on the same object every frame.
 */
using Assets.Scripting.Variables;
using TMPro;
using UnityEngine;

public class CanvasTextSetter : MonoBehaviour
{
    public StringVariable textVariable;
    TextMeshProUGUI TextMesh;
    void Start()
    {
        TextMesh = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        // A missing variable or a null value leaves the displayed text as it was.
        if (textVariable != null && textVariable.Value != null)
        {

            if (!TextMesh.text.Equals(textVariable.Value))
            {
                TextMesh.text = textVariable.Value;
            }
        }
    }
}
