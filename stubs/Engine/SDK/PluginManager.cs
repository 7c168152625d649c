// Stand-in for the device SDK's plugin manager (ads and in-app billing) on a device with no ad and an unpaid
// store: ShowAd answers false, a rewarded video comes back skipped, PurchaseById raises the start and end
// events and no success, a restore finds nothing, RateUs and QuitGame print what they would do, the network
// check calls back at once. The members named Test... stand in for the ad network and the store answering
// otherwise; only tests call them, never the player.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdType
{
	Interstitial = 1,
	RewardedVideo = 2,
	Cross = 3,
}

public enum SkuType
{
	Inapp,
}

/// <summary>The ad side of the SDK: no ad is ever ready unless a test says so (PluginManager.TestAdReady).</summary>
public class AdsPlugin
{
	readonly PluginManager owner;

	internal AdsPlugin(PluginManager owner)
	{
		this.owner = owner;
	}

	/// <summary>Asks for an ad of the given AdType; true when one starts (only with TestAdReady).</summary>
	public bool ShowAd(int adType)
	{
		bool shown = owner.TestAdReady;
		Debug.Log("Ads: show " + (AdType)adType + " ad: " + (shown ? "ready" : "no ad"));
		return shown;
	}
}

public class PluginManager
{
	const string AdRemovedKey = "IsAdRemovedByIAP";

	static PluginManager instance;

	static PluginManager()
	{
		Engine.OnReset += () => instance = null;
	}

	public static PluginManager Instance
	{
		get
		{
			if (instance == null)
				instance = new PluginManager();
			return instance;
		}
	}

	public readonly AdsPlugin adsPlugin;

	/// <summary>Build index from which interstitials may show (scenes below it never show one).</summary>
	public int showBannerSceneIdx = 2;
	public bool isIap;

	Action<string, int, bool> m_lastRewardCallback;

	public PluginManager()
	{
		adsPlugin = new AdsPlugin(this);
	}

	// Store events.
	public event Action OnStartIapEvent;
	public event Action OnEndIapEvent;
	public event Action<string> OnPurchaseSuccessEvent;
	public event Action<string[]> OnRestoreQuerySuccessEvent;
	public event Action<string> OnRestoreSuccessEvent;

	// Ad events.
	public event Action<AdType> OnAdsShowHandler;
	public event Action<AdType> OnAdsWillRemoveHandler;
	public event Action<AdType> OnAdsRemoveHandler;
	public event Action<string, int, bool> OnAdsRewardHandler;

	/// <summary>Ads removed by purchase; the SDK keeps it across launches (in PlayerPrefs). False by default.</summary>
	public bool IsAdRemovedByIAP
	{
		get { return PlayerPrefs.GetInt(AdRemovedKey, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(AdRemovedKey, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Whether a full-screen ad was shown lately: none ever is.</summary>
	public bool CheckScreenAdIsShowed()
	{
		return false;
	}

	/// <summary>The unpaid store: the request starts and ends, nothing is bought.</summary>
	public void PurchaseById(string id, SkuType type)
	{
		Debug.Log("Store: purchase " + id + " (" + type + "): not paid");
		if (OnStartIapEvent != null) OnStartIapEvent();
		if (OnEndIapEvent != null) OnEndIapEvent();
	}

	/// <summary>The unpaid store: the restore query starts, finds nothing, and ends.</summary>
	public void RestoreAllPurchases()
	{
		Debug.Log("Store: restore purchases: nothing to restore");
		if (OnStartIapEvent != null) OnStartIapEvent();
		if (OnRestoreQuerySuccessEvent != null) OnRestoreQuerySuccessEvent(new string[0]);
		if (OnEndIapEvent != null) OnEndIapEvent();
	}

	/// <summary>No rewarded video and no cross ad: the callback comes back at once as skipped (name, amount, isSkip).</summary>
	public void ShowRewardAdOrShowCrossIfRewardNotReady(Action<string, int, bool> callback)
	{
		// Only a video that is showing can pay later.
		m_lastRewardCallback = TestAdReady ? callback : null;
		if (TestAdReady)
		{
			Debug.Log("Ads: rewarded video showing");
			return;
		}
		Debug.Log("Ads: rewarded video: no ad (skipped)");
		if (callback != null)
			callback("", 0, true);
	}

	public void RateUs()
	{
		Debug.Log("Store: open the rating page for this app");
	}

	public void QuitGame()
	{
		Debug.Log("Device: quit the game");
		Application.Quit();
	}

	/// <summary>The network check: connected, called back at once.</summary>
	public void AddNetworkCheckCallBack(Action<string> callback)
	{
		Debug.Log("Network: check: connected");
		if (callback != null)
			callback("connected");
	}

	// ---- Test-only members: the ad network and the store answering otherwise. Never called by the player. ----

	/// <summary>Test only: while true an ad is ready: ShowAd answers true and a rewarded video waits for TestRaiseReward.</summary>
	public bool TestAdReady;

	/// <summary>Test only: the store reports that id bought (OnPurchaseSuccessEvent(id)), between its start and end events.</summary>
	public void TestRaisePurchaseSuccess(string id)
	{
		if (OnStartIapEvent != null) OnStartIapEvent();
		if (OnPurchaseSuccessEvent != null) OnPurchaseSuccessEvent(id);
		if (OnEndIapEvent != null) OnEndIapEvent();
	}

	/// <summary>Test only: a restore finds these ids: OnRestoreQuerySuccessEvent(ids), then OnRestoreSuccessEvent(id) for each.</summary>
	public void TestRaiseRestore(params string[] ids)
	{
		if (ids == null)
			ids = new string[0];
		if (OnStartIapEvent != null) OnStartIapEvent();
		if (OnRestoreQuerySuccessEvent != null) OnRestoreQuerySuccessEvent(ids);
		foreach (var id in ids)
		{
			if (OnRestoreSuccessEvent != null) OnRestoreSuccessEvent(id);
		}
		if (OnEndIapEvent != null) OnEndIapEvent();
	}

	/// <summary>Test only: an ad of that type appears: OnAdsShowHandler(type).</summary>
	public void TestShowAd(AdType type)
	{
		if (OnAdsShowHandler != null) OnAdsShowHandler(type);
	}

	/// <summary>Test only: the ad closes: OnAdsWillRemoveHandler(type), then OnAdsRemoveHandler(type).</summary>
	public void TestRemoveAd(AdType type)
	{
		if (OnAdsWillRemoveHandler != null) OnAdsWillRemoveHandler(type);
		if (OnAdsRemoveHandler != null) OnAdsRemoveHandler(type);
	}

	/// <summary>Test only: the rewarded video was watched: the last ShowRewardAdOrShowCrossIfRewardNotReady callback,
	/// if its video was showing, gets (itemName, amount, false), then OnAdsRewardHandler(itemName, amount, false).</summary>
	public void TestRaiseReward(string itemName = "reward", int amount = 1)
	{
		var cb = m_lastRewardCallback;
		m_lastRewardCallback = null;
		if (cb != null)
			cb(itemName, amount, false);
		if (OnAdsRewardHandler != null) OnAdsRewardHandler(itemName, amount, false);
	}
}
