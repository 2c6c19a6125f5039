/*
 * Shows video or interstitial ads through Unity Ads and Chartboost, and signals through
 * OnVideoEnded when one ends. Start keeps one persistent instance. When the saved showAds flag is
 * set and the platform is supported, Start also initializes both networks and hooks Chartboost's
 * close and reward callbacks. ShowAd chooses which network to try first from the last score, falls
 * back to the other, and shows a message box when neither has an ad ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class AdsManager : MonoBehaviour
{
	private static AdsManager _instance;
	public int COUNT_LIMIT = 7;
	public EventDispatcher OnVideoEnded = new EventDispatcher();
	public AdsManager ()
	{
	}
	private void Start(){
		DontDestroyOnLoad(gameObject);
		// DontDestroyOnLoad runs before the check, so a duplicate from a reloaded scene is
		// destroyed shortly after and the first instance keeps serving Instance.
		if (HasMultipleInstances()) {
			Destroy(gameObject,0.15f);
			return;
		}
		_instance = this;
		LoadServices ();
	}
	private void LoadServices(){

		// Reads DataManager.Data, so DataManager must have loaded its save data before this runs;
		// its Awake does that.
		if (DataManager.Data.showAds && Advertisement.isSupported) {
			Advertisement.debugLevel = Advertisement.DebugLevel.NONE;
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",false);
			ChartboostSDK.Chartboost.setAutoCacheAds(true);
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			ChartboostSDK.Chartboost.didCompleteRewardedVideo += OnRewardVideoComplete;
			ChartboostSDK.Chartboost.didCloseInterstitial += OnCloseInterstitial;
		} else {
			Utils.Log("Platform not supported");
		}

	}
	private void OnCloseInterstitial (ChartboostSDK.CBLocation location)
	{
		OnVideoEnded.Dispatch();
	}
	private void OnRewardVideoComplete (ChartboostSDK.CBLocation location, int reward)
	{
		OnVideoEnded.Dispatch();
	}
	public bool ShowAd(){
		var adShown =  false;
		// A last score above 1000 tries Unity Ads first, while a score of exactly 1000 or less
		// tries Chartboost first.
		if(DataManager.Data.lastScore>1000){
			adShown = UnityAdsVideo();
			if(!adShown){
				adShown = ChartboostAds();
			}
		}
		else{
			adShown = ChartboostAds ();
			if(!adShown){
				adShown = UnityAdsVideo();
			}
		}
		if (!adShown) {
			GameManager.Instance.uiController.messageBox.Show(tk2dLocalization.Localize("no_video_message"),0);
		}
		return adShown;
	}
	private bool UnityAdsVideo(){
		
		if (Advertisement.isReady ()) {
			ShowOptions options = new ShowOptions();
			options.pause=true;
			// The result is ignored, so listeners hear of finished, skipped and failed videos
			// alike.
			options.resultCallback = result => {
				OnVideoEnded.Dispatch();
			};
			Advertisement.Show(null,options);
			return true;
		}
		return false;
	}
	private bool ChartboostAds(){
		if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
			return true;
		}
		// With no cached interstitial, one is requested so that a later call can show it.
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		return false;
	}
	private bool HasMultipleInstances(){
		AdsManager[] list = (AdsManager[])FindObjectsOfType(typeof(AdsManager));
		if(list.Length>1)
			return true;
		return false;
	}
	public static AdsManager Instance{ get {return _instance;}}
}
