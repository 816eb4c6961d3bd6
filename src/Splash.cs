/*
 * Shows the splash for 2 s before loading the main menu, meanwhile requesting a banner,
 * initialising the Soomla modules and granting the install and daily rewards.
 */
using UnityEngine;
using System.Collections;
using Soomla.Levelup;
using Soomla.Store;
using Soomla.Highway;
using System.Collections.Generic;
using Soomla;
using Soomla.Profile;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("splash");
		AdMob.instance.RequestBanner ();
		SoomlaHighway.Initialize ();
		IAPAssets assets = new IAPAssets ();
		SoomlaStore.Initialize (assets);
		// Registered after the store is initialised with these assets.
		assets.registerEvents ();
		SoomlaProfile.Initialize ();
		SoomlaLevelUp.Initialize (GameState.instance.createGameWorld ());
		IAPAssets.INSTALL_REWARD.Give ();
		GameState.instance.giveDailyReward ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator splash()
	{
		yield return new WaitForSeconds(2);
		Application.LoadLevel ("Mainmenu");
	}
}
