/*
 * Wraps three ad networks (AdMob, Unity Ads and Chartboost) behind one persistent MonoBehaviour
 * singleton that game code calls at points such as level clear, pause or menu. Start caches
 * Chartboost ads, wires AdMob event handlers and then initializes AdMob and Unity Ads, while
 * OnEnable hooks the Chartboost callbacks. Most public methods first read the "Removeads"
 * PlayerPrefs key, which reads as 0 when missing, and act only when it is 0. Interstitial methods
 * try the networks in a fixed order and show from the first one that has an ad ready. Rewards from
 * Unity Ads and Chartboost both end in OnADRewarded, which adds to the stored "Winscore".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using admob;
using ChartboostSDK;



public class AdsManager : MonoBehaviour
{
	private static AdsManager _instance;
	/// <summary>
	/// Finds the scene's AdsManager on first access if Awake has not set one yet, and marks it to
	/// survive scene loads.
	/// </summary>
	public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }


	public string nativeSmall;
	public string nativeMedium;
	public string nativeLarge;
	public string bannerId;
	public string interstitialId;
	public string unityGameId;

	/// <summary>
	/// Keeps one AdsManager across scenes: the first instance claims the static field and persists,
	/// and any later copy, such as one in a reloaded scene, destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{

			//If I am the first instance, make me the Singleton
			_instance = this;
			DontDestroyOnLoad (this);

		}
		else
		{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			if(this != _instance)
				Destroy(this.gameObject);
		}
	}


	/// <summary>
	/// Chartboost callbacks are attached here rather than in Start, because OnEnable runs first and
	/// the handlers are then in place before Start begins caching Chartboost ads.
	/// </summary>
	void OnEnable()
	{
		SetupDelegates();
	}


	bool activeAgeGate;

	/// <summary>
	/// Each native banner is shown under a string key, and the matching destroy method below must
	/// pass the same key to remove it. This method and nativeaddLarge both use the nativeLarge unit
	/// at the same 280x250 size, differing only in corner and key.
	/// </summary>
	public void nativeadd()
	{
		Admob.Instance().showNativeBannerRelative(new AdSize(280,250),AdPosition.TOP_RIGHT,0,nativeLarge,"nativebanner1");
	}

	public void nativeaddLarge()
	{
		Admob.Instance().showNativeBannerRelative(new AdSize(280,250),AdPosition.BOTTOM_RIGHT,0,nativeLarge,"nativelarge");
	}
	public void nativeaddmedium()
	{
		Admob.Instance().showNativeBannerRelative(new AdSize(360, 132), AdPosition.BOTTOM_LEFT, 0, nativeMedium, "nativemedium");
	}

	public void nativeaddsmall()
	{
		Admob.Instance().showNativeBannerRelative(new AdSize(280, 80), AdPosition.TOP_LEFT, 0, nativeSmall, "nativesmall");
	}

	public void Nativealargedestroy()
	{
		Admob.Instance().removeNativeBanner("nativelarge");
	}

	public void Nativeamediumdestroy()
	{
		Admob.Instance().removeNativeBanner("nativemedium");
	}
	public void NativeaSmalldestroy()
	{
		Admob.Instance().removeNativeBanner("nativesmall");
	}
    public void nativeadddestroy()
    {
        Admob.Instance().removeNativeBanner("nativebanner1");
    }

    /// <summary>
    /// Shows all four native banners at once, one per screen corner, each under its own key so they
    /// can be removed separately.
    /// </summary>
    public void nativemultiple() 
	{
		nativeadd();
		nativeaddLarge();
		nativeaddmedium();
		nativeaddsmall();
	}

	void onNativeBannerEvent(string eventName, string msg)
	{
		Debug.Log("handler onAdmobNativeBannerEvent---" + eventName + "   " + msg);
	}

	// Use this for initialization
	void Start ()
	{

		// Every Chartboost call in this class uses the HomeScreen location, so caching for that
		// location here is what later hasInterstitial checks look for.
		Chartboost.setAutoCacheAds (autocache);
		CacheCBInterstitial ();
		CacheCBVideoRew ();
		// Handlers are attached before InitAdmob so that events from the first interstitial load,
		// which InitAdmob starts, reach onInterstitialEvent.
		Admob.Instance ().interstitialEventHandler += onInterstitialEvent;
        Admob.Instance().bannerEventHandler += onBannerEvent;
        Admob.Instance().nativeBannerEventHandler += onNativeBannerEvent;
		InitAdmob(bannerId, interstitialId);
		InitUnityadd(unityGameId);



	}

	/// <summary>
	/// Unity Ads placement name, used only by ShowUnityRewardedAdd for both the ready check and the
	/// show call.
	/// </summary>
	string zoneId = "rewardedVideo";

	int frameCount;
	bool hasInterstitial;
	bool hasRewardedVideo;
	bool autocache = true;

	bool showInterstitial = true;
	bool showRewardedVideo = true;

	/// <summary>
	/// Polls Chartboost on every 31st frame rather than every frame: frameCount climbs 1, 2, … 31,
	/// and at 31 (the first value above 30) both flags refresh and the count resets to 0.
	/// </summary>
	void Update ()
	{
		frameCount++;
		if (frameCount > 30) 
		{
			hasInterstitial = Chartboost.hasInterstitial(CBLocation.HomeScreen);  //check with location
			hasRewardedVideo = Chartboost.hasRewardedVideo(CBLocation.HomeScreen);  //check with location
			frameCount = 0;
		}
	}

	/// <summary>
	/// Grants 1000 to "Winscore" unless "NoReward" is nonzero. A missing key reads as 0, so with no
	/// stored flag the reward goes through and, for example, a score of 2500 becomes 3500.
	/// </summary>
	public void OnADRewarded()
	{
		if(PlayerPrefs.GetInt("NoReward") == 0)
		{

			PlayerPrefs.SetInt ("Winscore", PlayerPrefs.GetInt ("Winscore") + 1000);
		}
	}

	#region CBUAA


	
	/// <summary>
	/// Shows at most one interstitial: Chartboost first, then Unity Ads' default placement, then
	/// AdMob. If none has an ad ready, nothing is shown and nothing new is requested here.
	/// </summary>
	public void Level_Clear_CB_Unity_Admob ()
	{

		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			// Code for after level won;
			
			
			var adsmanager = Admob.Instance ();        // Ad Sponsers        CB, Ads, Admob
			
			if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			}
			else if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if (adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
		}
	}
	
	/// <summary>
	/// Uses the same Chartboost, Unity Ads, AdMob order as level clear.
	/// </summary>
	public void Level_Fail_CB_Unity_Admob ()
	{
		
		
		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			
			var adsmanager = Admob.Instance ();	
			
			if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			}
			else if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if (adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
		}
	}


	/// <summary>
	/// Same waterfall as level clear, except that Unity Ads is tried before Chartboost.
	/// </summary>
	public void Level_Pause_Unity_CB_Admob ()
	{
		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			
			var adsmanager = Admob.Instance ();	
			
			if(Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
				
			}
			else if (adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
		}
	}


	/// <summary>
	/// Uses the same Chartboost, Unity Ads, AdMob order as level clear.
	/// </summary>
	public void Level_Exit_CB_Unity_Admob ()
	{

		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			

			
			var adsmanager = Admob.Instance ();	
			
			if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			}
			else if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if (adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
		}
	}

	/// <summary>
	/// AdMob is tried first here, then Unity Ads, then Chartboost; Level_Selection_Admob_Unity_CB
	/// uses the same order.
	/// </summary>
	public void Main_Menu_Admob_Unity_CB ()
	{


		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();	
			
			if(adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
			else if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			}
		}
	}
	
	public void Level_Selection_Admob_Unity_CB ()
	{

		
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			


			
			var adsmanager = Admob.Instance ();	
			
			if(adsmanager.isInterstitialReady ())
			{
				adsmanager.showInterstitial ();
			}
			else if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
			else if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			}
		}
	}
	
	/// <summary>
	/// initAdmob runs before loadInterstitial so the load uses the given interstitial ID, giving
	/// the waterfalls an AdMob ad to fall back on.
	/// </summary>
	public void InitAdmob(string _BannerId,string _InterstitialId)
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.initAdmob( _BannerId, _InterstitialId);
			
			adsmanager.loadInterstitial();
		}
	}
	
	public void LoadInterstitial()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			adsmanager.loadInterstitial();
		}
	}
	
	/// <summary>
	/// Shows only an already loaded AdMob interstitial. It requests no load itself, leaving that to
	/// InitAdmob, LoadInterstitial and the close handler.
	/// </summary>
	public void ShowInterstitial()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			if(adsmanager.isInterstitialReady())
			{
				adsmanager.showInterstitial();
			}
		}
	}


	
	/// <summary>
	/// This method and ShowNativeAdatTop pass the same size, position, unit and
	/// "defaultNativeBanner" key, so they target the same native banner slot.
	/// </summary>
	public void ShowNativeAdatTopcenter()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showNativeBannerRelative(new AdSize(360, 100), AdPosition.TOP_CENTER, 0, nativeLarge, "defaultNativeBanner");
		}
	}	
	
	public void ShowNativeAdatTop()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showNativeBannerRelative(new AdSize(360, 100), AdPosition.TOP_CENTER, 0, nativeLarge, "defaultNativeBanner");
		}
	}
	
	/// <summary>
	/// All four banner methods share the "defaultBanner" key, which HideBanner removes. The
	/// SmartBanner variants take the screen width, while the Banner variants use the fixed standard
	/// size.
	/// </summary>
	public void ShowSmartBannerAtBottom()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showBannerRelative(AdSize.SmartBanner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
		}
	}
	public void ShowSmartBannerAtTop()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showBannerRelative(AdSize.SmartBanner, AdPosition.TOP_CENTER, 0, "defaultBanner");
			
		}
	}
	public void ShowBannerAtBottom()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
		}
	}	
	
	public void ShowBannerAtTop()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			
			adsmanager.showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
		}
	}
	
	public void HideBanner()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			var adsmanager = Admob.Instance ();
			adsmanager.removeBanner("defaultBanner");
		}
	}

	/// <summary>
	/// Reloads the AdMob interstitial as soon as one is closed, so the next waterfall or
	/// ShowInterstitial call can find one ready.
	/// </summary>
	void onInterstitialEvent(string eventName, string msg)
	{
		Admob adsmanager = Admob.Instance ();
		if (eventName == AdmobEvent.onAdClosed) 
		{
			adsmanager.loadInterstitial();
		}
	}

    void onBannerEvent(string eventName, string msg)
    {
    }


	void onRewardedVideoEvent(string eventName, string msg)
	{
	}

	#endregion
	#region UnityAdds



	/// <summary>
	/// The isInitialized check makes repeat calls harmless; Start passes the unityGameId field.
	/// </summary>
	public void InitUnityadd(string _unityid)
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			if (!Advertisement.isInitialized)
			{
				Advertisement.Initialize (_unityid);
			}
		}
	}
	
	public void ShowUnityAdd()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			if (Advertisement.IsReady ())
			{
				Advertisement.Show ();
			}
		}
	}
	
	/// <summary>
	/// Only this path attaches a result callback, so a Unity Ads reward can come only from the
	/// placement shown here.
	/// </summary>
	public void ShowUnityRewardedAdd()
	{
		if(PlayerPrefs.GetInt("Removeads",0) == 0)
		{
			if (Advertisement.IsReady (zoneId))
			{
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show (zoneId, options);
			}
		}
	}
	
	/// <summary>
	/// Only a finished view rewards. It clears "NoReward" to 0 first so the check in OnADRewarded
	/// passes, then grants the reward; skipped or failed views grant nothing.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			PlayerPrefs.SetInt("NoReward" , 0);
			Instance.OnADRewarded();
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	#endregion

	#region Chartboost



	/// <summary>
	/// Attaches every Chartboost callback. Most handlers below are empty, and only the two
	/// should-display hooks and rewarded completion change behavior.
	/// </summary>
	void SetupDelegates() 
	{
		// Listen to all impression-related events
		Chartboost.didInitialize += didInitialize;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}
	
	public void CacheCBInterstitial()
	{
		Chartboost.cacheInterstitial(CBLocation.HomeScreen);
	}
	
	/// <summary>
	/// If nothing is cached yet, this requests a cache instead, so the current call shows nothing
	/// and a later call can show the ad.
	/// </summary>
	public void ShowCBInterstitial()
	{
		if (Chartboost.hasInterstitial(CBLocation.HomeScreen)) {
			Chartboost.showInterstitial (CBLocation.HomeScreen);
		} else {
			Chartboost.cacheInterstitial(CBLocation.HomeScreen);
		}
	}


	
	public void CacheCBVideoRew()
	{
		Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
	}
	
	public void ShowCBVideoRew()
	{
		if (Chartboost.hasRewardedVideo(CBLocation.HomeScreen)) {
			Chartboost.showRewardedVideo (CBLocation.HomeScreen);
		} else {
			Chartboost.cacheRewardedVideo (CBLocation.HomeScreen);
		}
	}
	
	void didInitialize(bool status)
	{
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) 
	{
	}
	
	void didDismissInterstitial(CBLocation location)
	{
	}
	
	void didCloseInterstitial(CBLocation location)
	{
	}
	
	void didClickInterstitial(CBLocation location)
	{
	}
	
	void didCacheInterstitial(CBLocation location)
	{
	}
	
	/// <summary>
	/// Chartboost asks this before displaying. The flag starts true and nothing in this class
	/// changes it, so display is always allowed.
	/// </summary>
	bool shouldDisplayInterstitial(CBLocation location)
	{
		return showInterstitial;
	}
	
	void didDisplayInterstitial(CBLocation location)
	{
	}
	
	void didFailToRecordClick(CBLocation location, CBClickError error)
	{
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
	}
	
	void didDismissRewardedVideo(CBLocation location)
	{
	}
	
	void didCloseRewardedVideo(CBLocation location)
	{
	}
	
	void didClickRewardedVideo(CBLocation location)
	{
	}
	
	void didCacheRewardedVideo(CBLocation location)
	{
	}
	
	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		return showRewardedVideo;
	}
	
	/// <summary>
	/// Grants the fixed OnADRewarded amount and ignores the reward count Chartboost passes. Unlike
	/// the Unity path, this does not reset "NoReward", so a nonzero stored value blocks this
	/// reward.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		OnADRewarded();
	}
	
	void didDisplayRewardedVideo(CBLocation location)
	{
	}
	
	void didPauseClickForConfirmation()
	{
	}
	
	void willDisplayVideo(CBLocation location)
	{
	}



	/// <summary>
	/// Sends a Google Play purchase event to Chartboost built from fixed literal strings rather
	/// than from data passed in.
	/// </summary>
	void TrackIAP()
	{
		Debug.Log("TrackIAP");
		Chartboost.trackInAppGooglePlayPurchaseEvent("SampleItem", "TestPurchase", "0.99", "USD", "ProductID", "PurchaseData", "PurchaseSignature");
	}

	#endregion
}
