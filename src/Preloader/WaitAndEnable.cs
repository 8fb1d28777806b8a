/*
 * Once waitTime seconds (default 5) have passed after Awake, activates the Spine splash object and
 * enables the curtain component, using a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class WaitAndEnable : MonoBehaviour {
	public float waitTime = 5;

	public GameObject SYDAVANSplash;
	public GameObject SpineSplash;

	public PremiereIntroOutro premiereCurtain;

	private void Awake() {   
		StartCoroutine("WaitThenEnable");
	}

	private IEnumerator WaitThenEnable() {
		yield return new WaitForSeconds(waitTime);
		SpineSplash.SetActive(true);
		premiereCurtain.enabled = true;
	}
}
