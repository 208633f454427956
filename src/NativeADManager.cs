/*
 * Wraps the AndroidAdMobController reached through SA_Singleton to manage AdMob banner and
 * interstitial ads. Init configures that controller once and subscribes to interstitial load and
 * open events, which raise and clear a readiness flag. Banners are created on demand and cached by
 * name, so later calls with the same name reuse the existing banner. Show and hide calls act only
 * on loaded banners whose visibility would actually change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 广告管理器
/// </summary>
public class NativeADManager 
{
	/// <summary>
	/// Keeps Init from configuring the controller and adding the two event listeners more than
	/// once.
	/// </summary>
	private bool m_inited = false;

	/// <summary>
	/// Raised by the loaded event and cleared by the opened event; ShowInterstitialAd shows an ad
	/// only while it is true.
	/// </summary>
	private bool IsInterstisialsAdReady;

	/// <summary>
	/// Both CreateAdBanner overloads default to the name "default", so whichever runs first fixes
	/// that banner's placement and size.
	/// </summary>
	private Dictionary<string, GoogleMobileAdBanner> adMobbanners = new Dictionary<string, GoogleMobileAdBanner>();

    private const string ADMOB_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";//正式
    private const string ADMOB_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";//正式

    public NativeADManager()
	{
	}
		
	private static NativeADManager s_instance = null;

    public static NativeADManager instance
    {
        get
        {
            // Created on the first read of instance, then reused by every later read.
            if (NativeADManager.s_instance == null)
            {
                NativeADManager.s_instance = new NativeADManager();
            }
            return NativeADManager.s_instance;
        }
    }

	/// <summary>
	/// 广告管理器初始化
	/// </summary>
	public void Init()
	{
		if(!m_inited)
		{
			SA_Singleton<AndroidAdMobController>.instance.Init(ADMOB_AD_UNIT_ID);


			SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(ADMOB_INTERSTISIALS_AD_UNIT_ID);
			SA_Singleton<AndroidAdMobController>.instance.AddKeyword ("game");
			SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (false);


			SA_Singleton<AndroidAdMobController>.instance.addEventListener (AdMobEvents.ON_INTERSTITIAL_AD_LOADED, OnInterstisialsLoaded);
			SA_Singleton<AndroidAdMobController>.instance.addEventListener (AdMobEvents.ON_INTERSTITIAL_AD_OPENED, OnInterstisialsOpen);

			m_inited = true;
		}


	}
	
	/// <summary>
	/// 在底部添加个banner广告
	/// </summary>
	public void CreateAdBanner(TextAnchor anchor, string bannerName = "default")
	{
        // For a name that is already cached, the anchor argument is ignored and the existing
        // banner is reused.
        if (!adMobbanners.ContainsKey(bannerName))
        {
            adMobbanners.Add(bannerName, SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(anchor, GADBannerSize.SMART_BANNER));
        }
        // A banner that is not yet loaded is not shown here; a later ShowBanner call can show it
        // once IsLoaded is true.
        if (adMobbanners[bannerName].IsLoaded && !adMobbanners[bannerName].IsOnScreen)
        {
            adMobbanners[bannerName].Show();
        }

    }

	public void CreateAdBanner(int x, int y, string bannerName = "default")
	{
        if (!adMobbanners.ContainsKey(bannerName))
        {
            adMobbanners.Add(bannerName, SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(x, y, GADBannerSize.BANNER));
        }
        if (adMobbanners[bannerName].IsLoaded && !adMobbanners[bannerName].IsOnScreen)
        {
            adMobbanners[bannerName].Show();
        }

    }

    /// <summary>
    /// 展示Banner广告
    /// </summary>
    /// <param name="bannerName"></param>
    public void ShowBanner(string bannerName)
    {
        // An unknown name does nothing, because ContainsKey is checked before the indexer.
        if (adMobbanners.ContainsKey(bannerName) && adMobbanners[bannerName].IsLoaded && !adMobbanners[bannerName].IsOnScreen)
        {
            adMobbanners[bannerName].Show();
        }
    }
    public void ShowBanner()
    {
        foreach(GoogleMobileAdBanner banner in adMobbanners.Values)
        {
            if (banner.IsLoaded && !banner.IsOnScreen)
            {
                banner.Show();
            }
        }
    }

    /// <summary>
    /// 隐藏banner广告
    /// </summary>
    public void HideBanner()
    {
        foreach (GoogleMobileAdBanner banner in adMobbanners.Values)
        {
            if (banner.IsLoaded && banner.IsOnScreen)
            {
                banner.Hide();
            }
        }
    }
    public void HideBanner(string bannerName)
    {
        if (adMobbanners.ContainsKey(bannerName) && adMobbanners[bannerName].IsLoaded && adMobbanners[bannerName].IsOnScreen)
        {
            adMobbanners[bannerName].Hide();
        }
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowtInterstitialAd()
	{

		// Passes straight to the controller and does not consult IsInterstisialsAdReady.
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd(); 
	}

	void OnInterstisialsLoaded()
	{
        IsInterstisialsAdReady = true;
	}

	void OnInterstisialsOpen()
	{
		// Cleared on open, so ShowInterstitialAd stays inactive until the next loaded event.
		IsInterstisialsAdReady = false;
	}

	void StartInterstitialAd()
	{
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd(); 
	}

	void LoadInterstitialAd()
	{
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd(); 
	}

	void ShowInterstitialAd()
	{
        // For example, after a load event followed by an open event, the flag is false and this
        // call does nothing.
        if (IsInterstisialsAdReady)
        {
            SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
        }
	}
}
