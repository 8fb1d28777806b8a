/*
 * Writes the configured text to the Unity console when PrintMessage is called.
 */
using UnityEngine;

public class DebugMessage : MonoBehaviour {
    public string debugMessage = "debug";

    public void PrintMessage()
    {
        Debug.Log(debugMessage);
    }
}
