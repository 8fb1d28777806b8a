/*
 * Loads the named Unity scene in place of the current one when ChangeSceneByName is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DFTGames.Localization;

public class ChangeScene : MonoBehaviour {

	public void ChangeSceneByName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
