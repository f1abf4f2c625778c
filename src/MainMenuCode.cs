/*
 * Holds the public handlers for menu buttons. They load scenes, send an analytics event before
 * opening more games or apps, and request an interstitial ad on retry or next level.
 */
using UnityEngine;

public class MainMenuCode : MonoBehaviour {
	public GameObject button;
	// Use this for initialization
	void Start () {
	
	}

	public void StartGame(){
		Application.LoadLevel("brick");
	}
	
	public void MoreGames(){
		Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
		Analytics.gua.addEventCategory("More Games");
		Analytics.gua.addScreenName("Clicked");
		Analytics.gua.addSessionControl(false);
		Analytics.gua.sendHit();
		FOG.API.GoToFog ();
	}

	public void MoreApps(){
		Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
		Analytics.gua.addEventCategory("More Apps");
		Analytics.gua.addScreenName("Clicked");
		Analytics.gua.addSessionControl(false);
		Analytics.gua.sendHit();
		FOG.API.GoToFog ();
	}

	public void rety(){
		AdmobAd.Instance().LoadInterstitialAd (true);
		// Reloads the currently loaded scene, restarting the level.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void nextLevel(){
		AdmobAd.Instance().LoadInterstitialAd (true);
		// Loads no scene itself; it raises a static flag on BrickMatch and restores normal time
		// scale.
		BrickMatch.moveToNextLevel = true;
		Time.timeScale = 1;
	}

	public void returnToMenu(){
		Application.LoadLevel("Menu");
	}
}
