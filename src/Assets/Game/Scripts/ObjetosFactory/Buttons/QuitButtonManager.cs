/*
 * Shows the quit prompt when the Android back key (Escape) is pressed; its buttons exit the app or
 * hide the prompt again.
 */
using UnityEngine;

public class QuitButtonManager : MonoBehaviour {

	public GameObject quitMenu;

	public void Quit()
	{
		Application.Quit();
	}
		
	public void Back()
	{
		quitMenu.SetActive(false);
	}

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {

		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			quitMenu.SetActive(true);
		}
	}

}
