/*
 * Marks a ButtonSelection with the progress map type it selects.
 */
using UnityEngine;

public class ButtonSelectionMap : MonoBehaviour
{
    public ProgressMapManager.ProgresMapSelectorType buttonMap;
}
