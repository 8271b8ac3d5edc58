/*
 * Loads a Google Mobile Ads interstitial and a bottom-anchored banner when the object starts, and
 * offers public methods that display them. Both native ads are released when the object is
 * destroyed. Start must run before either show method, because those methods use the ads it
 * creates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using System;

public class AdsScript : MonoBehaviour
{
  
    private InterstitialAd interstitial;
	private BannerView BannerAd;
    private AdRequest request;
	private AdRequest bannerRequest;
	bool loaded;
	
	// Use this for initialization
	void Start ()
	{
		interstitial = new InterstitialAd("INTERSTITIAL_AD_UNIT_ID");
        // The test device is registered on each request, so matching devices receive test ads.
        request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
        interstitial.LoadAd(request);
        // The load handler is attached after the load request is sent.
        interstitial.AdLoaded += Handleadloaded;

		BannerAd = new BannerView ("id", AdSize.Banner, AdPosition.Bottom);
		bannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
		BannerAd.LoadAd (bannerRequest);

      
    }


    public void Handleadloaded(object sender, EventArgs arg)
    {
        loaded = false;

    }
    public void showinterstitial()
    {
      
        print("showing the ad ");
        interstitial.Show();
      

    }
    public void showBanner()
    {
     
        BannerAd.Show();
        


    }

	
    void Update()
    {
    }

	void OnDestroy()
	{
		print("banner destroyed");
		// Releases the interstitial's and the banner's native ads when this object is destroyed.
		interstitial.Destroy();
		BannerAd.Destroy();
	}
}
