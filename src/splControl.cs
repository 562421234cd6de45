/*
 * Drives the splash scene: it creates the shared SDKControl, sets the default ad placements,
 * starts the SDK, and then loads scene 1. If the SDK reports finish, a start ad is requested, exit
 * ads are loaded and the scene loads 0.7 seconds later. If no finish arrives within 6 seconds, a
 * fallback coroutine loads the scene anyway.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using SDK.Common;
using SDK.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
/// <summary>
/// Static holder so later scenes reuse the SDKControl made in Awake.
/// </summary>
public class ConstantSdk {
    public static SDKControl sdkControl = null;
}
public class splControl : MonoBehaviour {
    public InterstitialAdControl interAdControl;
    private Coroutine networkErrorRoutine;
    void Awake()
    {
        ConstantSdk.sdkControl = new SDKControl();
        ConstantSdk.sdkControl.setDefaultAdsAllParam("fb", "YOUR_FB_INTERSTITIAL_PLACEMENT_ID", 1, 1, 30, 0, 0, 0);
        ConstantSdk.sdkControl.setDefaultAds("banner", "fb", "YOUR_FB_BANNER_PLACEMENT_ID", 1, 1, 0, 0, 0, 0);
        ConstantSdk.sdkControl.setDefaultAds("default", "admob", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID", 1, 1, 0, 0, 0, 0);
        ConstantSdk.sdkControl.setDefaultAds("default_banner", "admob", "YOUR_ADMOB_BANNER_UNIT_ID", 1, 1, 0, 0, 0, 0);
        
		interAdControl = new InterstitialAdControl ();
        networkErrorRoutine = StartCoroutine(RunGameonNetWorkError());
        // Subscribed before startSDK so an immediate finish callback is not missed.
        ConstantSdk.sdkControl.onFinish += HandleOnFinish;
		ConstantSdk.sdkControl.startSDK ();
    }
    void Start()
    {
        if (Advertisement.isSupported) 
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
    }
    IEnumerator RunGameonNetWorkError()
    {
        yield return new WaitForSeconds(6f);
        // Unsubscribing first keeps a late finish from loading scene 1 a second time.
        ConstantSdk.sdkControl.onFinish -= HandleOnFinish;
        SceneManager.LoadScene(1);
    }
    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(0.7f);
        SceneManager.LoadScene(1);
    }


    public void HandleOnFinish (System.Object sender, EventArgs args)
	{
        interAdControl.loadAndShowAds("start_app");

        ConstantSdk.sdkControl.loadExitAds();
        // Stopping the fallback leaves StartGame as the only scene load on this path.
        if (networkErrorRoutine != null)
        {
            StopCoroutine(networkErrorRoutine);
        }
        StartCoroutine(StartGame());
    }
}
