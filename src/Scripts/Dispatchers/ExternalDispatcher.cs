/*
 * Lets other scripts or UI events trigger the dispatcher's queued commands.
 */
using UnityEngine;

public class ExternalDispatcher : Dispatcher
{
	public void DispatchAction(){
		ActionDetected ();
	}
}
