// Stand-in for the Android native plug-in's AdMob controller: no ad network; prints what a device would show.
using System;
using UnityEngine;
using UnionAssets.FLE;

public static class AdMobEvents
{
	public const string ON_INTERSTITIAL_AD_LOADED = "on_interstitial_ad_loaded";
	public const string ON_INTERSTITIAL_AD_OPENED = "on_interstitial_ad_opened";
}

public enum GADBannerSize
{
	BANNER,
	SMART_BANNER,
	LARGE_BANNER
}

public class AndroidAdMobController : EventDispatcherBase
{
	// No ad network is reached, so the unit ids and request settings have nowhere to go.
	public void Init(string unitId)
	{
	}

	public void SetInterstisialsUnitID(string unitId)
	{
	}

	public void AddKeyword(string keyword)
	{
	}

	public void TagForChildDirectedTreatment(bool tag)
	{
	}

	// A banner's ad loads when it is created; it stays off screen until Show.
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return new GoogleMobileAdBanner(anchor.ToString() + ", " + size.ToString());
	}

	public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size)
	{
		return new GoogleMobileAdBanner(x + ", " + y + ", " + size.ToString());
	}

	public void LoadInterstitialAd()
	{
		dispatch(AdMobEvents.ON_INTERSTITIAL_AD_LOADED);
	}

	// Loads and shows at once.
	public void StartInterstitialAd()
	{
		ShowInterstitialAd();
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("[ads] interstitial shown");
		dispatch(AdMobEvents.ON_INTERSTITIAL_AD_OPENED);
	}
}

public class GoogleMobileAdBanner
{
	private string m_place;
	private bool m_onScreen = false;

	internal GoogleMobileAdBanner(string place)
	{
		m_place = place;
	}

	public bool IsLoaded
	{
		get { return true; }
	}

	public bool IsOnScreen
	{
		get { return m_onScreen; }
	}

	public void Show()
	{
		if (!m_onScreen)
		{
			m_onScreen = true;
			Console.WriteLine("[ads] banner shown (" + m_place + ")");
		}
	}

	public void Hide()
	{
		if (m_onScreen)
		{
			m_onScreen = false;
			Console.WriteLine("[ads] banner hidden (" + m_place + ")");
		}
	}
}
