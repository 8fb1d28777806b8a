using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

using System.Collections.Generic;

public class Preloader: MonoBehaviour {
	// Acciones para manejar en otros eventos
	public System.Action OnPreloaderLaunch;
	public System.Action OnLevelFinishedLoading;

	// Escena con el preloader
	public string preloaderSceneName = "Preloader";
	// Escena a cargar
	public string nextSceneName = "ProgressMap";
	// tiempo minimo necesario para cargar
	public float minimumTime = 5;

	public List<AudioClip> PreloaderMusic;

	// escenas que se cargaran en memoria
	private Scene preloaderScene;
	private Scene nextScene;

	// OPERACIONES DE CARGA A PARTIR DE UNITY
	private AsyncOperation loadingPreloader = null;
	private AsyncOperation loadingNextLevel = null;

	private void Start () {
		PreloadPreloader();
	}

	private void PreloadPreloader() {
		loadingPreloader = SceneManager.LoadSceneAsync(preloaderSceneName, LoadSceneMode.Additive);
		loadingPreloader.allowSceneActivation = false;
		StartCoroutine("OnPreloaderSceneLoadingFinish");
	}

	// ESTE METODO ES LLAMANDO PORQUE ESPERA A QUE LA CARGA SE HAYA REALIZADO
	private IEnumerator OnPreloaderSceneLoadingFinish() {
		yield return new WaitUntil(() => loadingPreloader.isDone);
		preloaderScene = SceneManager.GetSceneByName(preloaderSceneName);
		SceneManager.SetActiveScene(preloaderScene);
	}

	// LLAMAR AL PRELOADER DESDE CUALQUIER NIVEL
	public void LaunchPreloader(string nextLevel) {
		if(OnPreloaderLaunch != null) {
			OnPreloaderLaunch();
		}

		if(!nextLevel.Equals("")) {
		    nextSceneName = nextLevel;
		}
		
		// seguimos cargando a la siguiente escena el preloader completo
		loadingPreloader.allowSceneActivation = true;
		LoadNextScene();
	}

	private void LoadNextScene() {
		loadingNextLevel = SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);
		loadingNextLevel.allowSceneActivation = false;
		EnablePreloaderBGM();
		StartCoroutine(FinishLoadignNextScene());
	}

	private void EnablePreloaderBGM() {
		if(SceneManager.GetActiveScene().name != "SplashScreen") {
			Singleton<SoundManager>.Instance.CrossfadeRandomBGMNoLoop(PreloaderMusic.ToArray());
		}
	}

	// ESTE METODO ES LLAMANDO PORQUE ESPERA A QUE LA CARGA SE HAYA REALIZADO
	private IEnumerator FinishLoadignNextScene() {
		yield return new WaitForSeconds(minimumTime);
		loadingNextLevel.allowSceneActivation = true;
		LevelFinishedLoading();
	}

	private void LevelFinishedLoading() {
		if(OnLevelFinishedLoading != null) {
			OnLevelFinishedLoading();
		}
	}
	public void ReloadLevel() {
		LaunchPreloader(gameObject.scene.name);
	}
	
}
