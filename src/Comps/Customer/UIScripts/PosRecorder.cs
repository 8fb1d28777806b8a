/*
 * Remembers a menu camera's x position across scene loads and restores it with y set to 0 and z
 * kept.
 */
using UnityEngine;

public class PosRecorder : MonoBehaviour {

    /// <summary>
    /// LoadPos applies this value until SavePos has run at least once.
    /// </summary>
    float posX = -0.89f; //pos de titulo

	GameObject menuCamenra;

	void Start () {
		DontDestroyOnLoad (this);
	}

	public void LoadPos(GameObject cam){
        cam.transform.position = new Vector3(posX, 0, cam.transform.position.z);
	}

	public void SavePos(GameObject cam){
		menuCamenra = cam;
		posX = cam.transform.position.x;
	}
}
