/*
 * Creates an AdMob bottom smart banner and an interstitial when the object starts, and builds one
 * reusable request for each. The interstitial starts loading at once, but the banner loads only
 * when BannerRequest runs. The show and hide methods act on these objects, so RequestBanner and
 * RequestInterstitial must have run first.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobCS : MonoBehaviour {

	private BannerView bannerView;
	private InterstitialAd interstitial;

	private AdRequest bannerReq;
	private AdRequest interstitialReq;

	private void Start () {
		RequestBanner();
		RequestInterstitial();
	}
	
	private void Update () {
	
	}

	private void BannerShow(){
		this.bannerView.Show();
	}

	private void BannerHide(){
		this.bannerView.Hide();
	}

	private void BannerRequest(){
		try{
			bannerView.LoadAd(bannerReq);
		}
		catch(Exception e){
			Debug.Log("BannerRequest error: " + e);
		}
	}

	private void InterstitialShow(){
		// Show is skipped until the interstitial reports that it has loaded.
		if (this.interstitial.IsLoaded()) this.interstitial.Show();
	}

	private void InterstitialRequest(){
		this.interstitial.LoadAd(interstitialReq);
	}

	private void RequestBanner(){
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
		this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		this.bannerReq = new AdRequest.Builder().Build();
	}

	private void RequestInterstitial(){
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
		this.interstitial = new InterstitialAd(adUnitId);
		this.interstitialReq = new AdRequest.Builder().Build();

		InterstitialRequest();
	}
}
