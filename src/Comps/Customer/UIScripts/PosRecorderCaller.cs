/*
 * Restores the camera's saved x on Start and, on request, saves it through the scene's
 * PosRecorder.
 */
using UnityEngine;

public class PosRecorderCaller : MonoBehaviour {

	public GameObject cameraToLoadPos;

    void Start()
	{
        FindObjectOfType<PosRecorder>().LoadPos(cameraToLoadPos);
	}

	public void SavePos(){
		FindObjectOfType<PosRecorder>().SavePos (cameraToLoadPos);
	}
}
