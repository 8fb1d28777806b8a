/*
 * Copies a given string into the serialized UI Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextUpdate : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public void UpdateText(string value)
    {
        text.text = value;
    }

}
