/*
 * Writes InitialStateGetter's result into the label on Start, so InitialStateGetter must be
 * assigned before then or the call throws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class Counter : MonoBehaviour
{
    public Func<int> InitialStateGetter;
    public Text label;

    void Start()
    {
        label.text = InitialStateGetter().ToString();
    }

    private void UpdateCounter(int count){
        label.text = count.ToString();
    }
}
