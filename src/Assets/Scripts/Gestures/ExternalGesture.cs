	/// <summary>
	/// This class will be executed only by code.
	/// </summary>
	public class ExternalGesture : Dispatcher {

		public void DispatchAction(){
			ActionDetected();
		}
}
