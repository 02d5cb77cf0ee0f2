using System;
using UnityEngine;



/// <summary>
/// Static wrapper around the Heyzap SDK. Every SDK call is gated to iPhone and Android, so the
/// editor and desktop builds never touch the SDK.
/// </summary>
public static class AdManager
{
	#region Delegates

	public delegate void AdManagerDelegate();
	#endregion

	#region Events

	public static event AdManagerDelegate RewardedVideoSeenComplete;
	#endregion

	static HZInterstitialAd.AdDisplayListener interstialListener = delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
			//do something when an ad is shown (optional)
		}
		if (adState.Equals("hide")) {
			//do something when an ad is hidden (optional)
		}
		if (adState.Equals("click")) {
			//do something when an ad is clicked (optional)
		}
		if (adState.Equals("failed")) {
			//called when an ad fails to load
			Debug.Log("ad failed state= "+adState);
		}
		// The first interstitial that finishes fetching is shown once per launch, then the flag is
		// cleared so later fetches only cache.
		if (adState.Equals("available"))
		{
			Debug.Log("ad fetched= "+adState);
			if(Controller.canPlayStartingAd)
			{
				ShowInterstial();
				Controller.canPlayStartingAd = false;
			}
		}
		if (adState.Equals("fetched_failed"))
		{
			//this ad unit has no ads available from any network
			Debug.Log("ad fetch failed state= "+adState);
		}
		if (adState.Equals("audio_starting")) {
			//audio is starting for this ad  (optional)
		}
		if (adState.Equals("audio_finished")) {
			//audio is finished for this ad (optional)
		}
	};
	#region Private Variables
	
	/// <summary>
	/// Passed as is to HeyzapAds.start in Init.
	/// </summary>
	static string heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";

	static HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
			//do something when an ad is shown (optional)
		}
		if (adState.Equals("hide")) {
			//do something when an ad is hidden (optional)
		}
		if (adState.Equals("click")) {
			//do something when an ad is clicked (optional)
		}
		if (adState.Equals("failed")) {
			//called when an ad fails to load
			Debug.Log("heyzap failed to load");
		}
		if (adState.Equals("available"))
		{
		}
		if (adState.Equals("fetched_failed"))
		{
			//this ad unit has no ads available from any network
			Debug.Log("heyzap fetching failed");
		}
		// Only this state raises RewardedVideoSeenComplete; a skipped video ends in the incomplete
		// state and grants nothing.
		if (adState.Equals("incentivized_result_complete"))
		{
			//the user completed a video and should be rewarded
			if(RewardedVideoSeenComplete!=null)
			{
				RewardedVideoSeenComplete();
			}
		}
		if (adState.Equals("incentivized_result_incomplete"))
		{
			//the user did not complete the video and should not be rewarded
		}
	};


	#endregion

	public static void Init () 
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Listeners are set after start and before the first fetch, so no early "available"
			// state is missed.
			HeyzapAds.start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
			HZIncentivizedAd.setDisplayListener(listener);
			HZInterstitialAd.setDisplayListener(interstialListener);
			CacheInterstial();
			CacheRewardedVideo();
		}
	}
	#region Public Methods

	/// <summary>
	/// Keeps at most one subscriber: any earlier handler is dropped before the new one is stored.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManagerDelegate del)
	{
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete = del;
	}

	public static void UnRegisterRewardVideoCompletion()
	{
		if(RewardedVideoSeenComplete!=null)
		{
			RewardedVideoSeenComplete = null;
		}
	}

	/// <summary>
	/// Off device this always reports true, so reward flows can be exercised in the editor. A miss
	/// on device starts a fetch so a later call may succeed.
	/// </summary>
	public static bool IsRewardedVideoAvailable()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			bool val = HZIncentivizedAd.isAvailable("default");
			if(!val)
			{
				CacheRewardedVideo();
			}
			return val;
		}
		return true;
	}
	/// <summary>
	/// Returns true when the video was shown, or always off device, where no video plays and no
	/// completion event fires.
	/// </summary>
	public static bool ShowRewardedVideo() 
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(IsRewardedVideoAvailable())
			{
				HZIncentivizedAd.show("default");
				// Starts fetching the next video right after showing one.
				CacheRewardedVideo();
				return true;
			}
			return false;
		}
		return true;
	}
	public static void CacheRewardedVideo () 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!HZIncentivizedAd.isAvailable("default"))
			{
				HZIncentivizedAd.fetch("default");
			}
		}
	}
	/// <summary>
	/// Pro players never fetch interstitials, so the "available" state never auto-shows one for
	/// them.
	/// </summary>
	private static void CacheInterstial()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!Controller.isProVersion)
			{
				HZInterstitialAd.fetch("default");
			}
		}
	}
	/// <summary>
	/// After showing, the next interstitial is fetched at once.
	/// </summary>
	public static void ShowInterstial()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!Controller.isProVersion)
			{
				Debug.Log("Ad Show Interstial");
				HZInterstitialAd.show("default");
				CacheInterstial();	
			}
		}
	}
	#endregion
}
