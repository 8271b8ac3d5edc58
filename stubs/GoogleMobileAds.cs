// Stand-in for the Google Mobile Ads plug-in: reaches no ad network. A load always succeeds and raises AdLoaded
// a frame later; loads, Show and Destroy print a line naming the ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		readonly List<string> testDevices = new();

		public override string ToString() => "test devices " + string.Join(", ", testDevices);

		public class Builder {
			readonly AdRequest request = new();
			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public AdRequest Build() => request;
		}
	}

	public enum AdSize { Banner }

	public enum AdPosition { Bottom }

	public class Ad {
		protected string ad;
		bool loaded;
		public event EventHandler<EventArgs> AdLoaded;

		public void LoadAd(AdRequest request) => Engine.After(Time.deltaTime, () => {
			loaded = true;
			Console.WriteLine($"{ad} loaded for {request}");
			AdLoaded?.Invoke(this, EventArgs.Empty);
		});

		public void Show() => Console.WriteLine(loaded ? ad + " shown" : ad + ": nothing to show");
		public void Destroy() => Console.WriteLine(ad + " destroyed");
	}

	public class InterstitialAd : Ad {
		public InterstitialAd(string adUnitId) { ad = "InterstitialAd " + adUnitId; }
	}

	public class BannerView : Ad {
		public BannerView(string adUnitId, AdSize size, AdPosition position) { ad = $"BannerView {adUnitId} ({size}, {position})"; }
	}
}
