/*
 * Loads the splash scene asynchronously in Single mode when the object starts, replacing the open
 * scenes, and the coroutine just waits until loading is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SplashPreloader : MonoBehaviour {
	public string splashScreenScene = "SplashScreen";

	// OPERACIONES DE CARGA A PARTIR DE UNITY
	private AsyncOperation loadingSplash = null;

	private void Start () {
		StartCoroutine(LoadAsyncScene(splashScreenScene, LoadSceneMode.Single));
	}

	IEnumerator LoadAsyncScene(string scene, LoadSceneMode sceneLoadMode)    {
		loadingSplash = SceneManager.LoadSceneAsync(scene, sceneLoadMode);
		yield return new WaitUntil(()=> loadingSplash.isDone);
	}
}
