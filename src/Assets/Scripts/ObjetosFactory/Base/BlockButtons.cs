/*
 * Disables every TapGesture on this object's parent and all its descendants, which includes this
 * object.
 */
using UnityEngine;

public class BlockButtons : Command
{
	#region Command implementation

	public override void Excecute ()
	{
        TapGesture[] taps = transform.parent.GetComponentsInChildren<TapGesture>();
        foreach(TapGesture t in taps)
        {
            t.enabled = false;
        }
	}
	#endregion
}
