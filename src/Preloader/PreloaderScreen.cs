/*
 * Builds the loading screen. Awake hides the background, the text panel and the character, then
 * loads one random JSON description from Resources, assigning its Spine data and a localized
 * phrase. Start fades the background in, scales the character back to its stored size before
 * looping its animation, and fades the text in on staggered delays. It also moves the loader
 * camera to the main camera's position.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using DFTGames.Localization;
using System.Collections.Generic;

using System.IO;
using Services;

/// <summary>
/// Target of the JSON mapping. The name selects the phrase, and skeletonData is the Resources path
/// of the SkeletonDataAsset.
/// </summary>
public class PreloadCharacterInfo {
	public string name;
	public string skeletonData;
	public List<string> phrases;

	public PreloadCharacterInfo() {
		phrases = new List<string>();
	}
}

public class PreloaderScreen: MonoBehaviour {
	// Elementos del preloader
	public Image background;
	public SkeletonGraphic skeletonGraphic;
	public Image textBackground;
	public Text text;

	public Camera cameraLoader;

	private string pathToJsonFiles = "Data/Preloaders/";

	// Animacion de Spine
	private Spine.AnimationState  animationState = null;
	private int randomCharacter;
	private string randomText;
	/// <summary>
	/// Only the x scale is stored, and Start later restores it on all axes.
	/// </summary>
	private float originalScale;

	private void Awake() {
		Color color = background.color;
		color.a = 0;
		background.color = color;

		color = textBackground.color;
		color.a = 0;
		textBackground.color = color;		
		originalScale = skeletonGraphic.transform.localScale.x;
		// A zero scale hides the character until Start pops it in.
		skeletonGraphic.transform.localScale = Vector3.zero;

		LoadJsonFiles();
		skeletonGraphic.gameObject.SetActive(true);
	}

	private void LoadJsonFiles() {
		Object[] preloaders = Resources.LoadAll(pathToJsonFiles);
		// The integer Random.Range excludes its upper bound, so ten assets give an index from 0 to
		// 9.
		randomCharacter = Random.Range(0, preloaders.Length); //Choice a random preloader
		
		// The chosen asset is read as a TextAsset, parsed into a dictionary, and mapped onto
		// PreloadCharacterInfo.
		PreloadCharacterInfo info = Json.DictionaryToObject<PreloadCharacterInfo>(
			Json.Deserialize(new StringReader(((TextAsset) preloaders[randomCharacter]).text)) as Dictionary<string, object>);

		skeletonGraphic.skeletonDataAsset = Resources.Load(info.skeletonData, typeof(SkeletonDataAsset)) as SkeletonDataAsset;
		// A name not listed below leaves randomText unset.
		if(info.name == "ChubbyButtons") {
			randomText = LocalizeBase.GetLocalizedString("ChubbyButtonsPhrase");
		}
		if(info.name == "TheBeardedLady") {
			randomText = LocalizeBase.GetLocalizedString("TheBeardedLadyPhrase");
		}
		if(info.name == "TheFireBlower") {
			randomText = LocalizeBase.GetLocalizedString("TheFireBlowerPhrase");
		}
		if(info.name == "TheFortuneTeller") {
			randomText = LocalizeBase.GetLocalizedString("TheFortuneTellerPhrase");
		}
		if(info.name == "TheLion") {
			randomText = LocalizeBase.GetLocalizedString("TheLionPhrase");
		}
		if(info.name == "TheMagician") {
			randomText = LocalizeBase.GetLocalizedString("TheMagicianPhrase");
		}
		if(info.name == "TheMime") {
			randomText = LocalizeBase.GetLocalizedString("TheMimePhrase");
		}
		if(info.name == "TheMonkey") {
			randomText = LocalizeBase.GetLocalizedString("TheMonkeyPhrase");
		}
		if(info.name == "TheOldStrongman") {
			randomText = LocalizeBase.GetLocalizedString("TheOldStrongmanPhrase");
		}
		if(info.name == "TheRingmaster") {
			randomText =LocalizeBase.GetLocalizedString("TheRingmasterPhrase");
		}
	}

	private void Start() {
		animationState = this.skeletonGraphic.AnimationState;

		background.DOFade(1, 0.5f);
		// Timeline: background 0 to 0.5 s, character 0.5 to 0.75 s, text panel 1 to 1.5 s, and
		// text from 1.1 s to 1.6 s.
		skeletonGraphic.transform.DOScale(originalScale, 0.25f).SetDelay(0.5f).SetEase(Ease.OutExpo).OnComplete(StartSpineAnimation);
		textBackground.DOFade(1, 0.5f).SetDelay(1f);
		this.text.text = randomText;
		this.text.DOFade(1, 0.5f).SetDelay(1.1f);

		// Needs an object tagged MainCamera in the loaded scenes.
		cameraLoader.transform.position = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
	}

	private void StartSpineAnimation() {
		animationState.SetAnimation(0, "animation", true);
	}
	 
}
