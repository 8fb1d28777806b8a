/*
 * Shows the wallet's candies as a row of icons and a count, redrawn whenever Wallet raises
 * valueChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CandyBar : MonoBehaviour
{
	public Text candiesCountGUI;
	public List<GameObject> candiesGameObj;

	Wallet wallet;
	// Use this for initialization
	void Start () {
		wallet = FindObjectOfType<Wallet>();
		wallet.valueChange += UpdateBar;
	}

	void UpdateBar(int candies){
		for (int i = 0; i < candiesGameObj.Count; i++)
		{
			// Each icon stands for maxMoney divided by the icon count. For example, with maxMoney
			// 100, five icons and 45 candies, the first two icons show.
			candiesGameObj[i].SetActive(i < Mathf.Floor(f:candies / (wallet.maxMoney / candiesGameObj.Count)));
		}
		candiesCountGUI.text = Mathf.Floor(f:candies / (wallet.maxMoney / candiesGameObj.Count)).ToString();
	}
}
