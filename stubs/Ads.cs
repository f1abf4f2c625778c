// Stand-ins for the outside SDKs the scripts call: the banner-ad SDK (MoreGamers), the analytics
// client, the cross-promotion call and the interstitial-ad plugin. They log what they are asked,
// send nothing and load no ads.
using System;
using UnityEngine;

namespace MG.Utils {
	public static class Singleton<T> where T : class, new() {
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

namespace MG.Enums {
	public enum BannerSize { SMART }
}

namespace MG.Models {
	public class Banner {
		public string clickURL;
		public Texture2D image;
	}
}

namespace MG.Events {
	public class EventBannerArgs : EventArgs {
		public string ClickURL;
		public Texture2D Image;
	}
}

public class MoreGamers {
	public static event EventHandler<MG.Events.EventBannerArgs> OnBannerReceived;
	public static event EventHandler OnBannerFailedToLoad;

	// There is no ad server: a banner handed here by a test is delivered once, else the request fails.
	public MG.Models.Banner deliver;

	public void banner(MG.Enums.BannerSize size) {
		Debug.Log("MoreGamers: " + size + " banner requested");
		MG.Models.Banner b = deliver;
		deliver = null;
		if(b == null) {
			if(OnBannerFailedToLoad != null) OnBannerFailedToLoad(this, EventArgs.Empty);
		}
		else if(OnBannerReceived != null) OnBannerReceived(this, new MG.Events.EventBannerArgs { ClickURL = b.clickURL, Image = b.image });
	}
}

public class GoogleUniversalAnalytics {
	public enum HitType { Event }
	string hit;

	public void beginHit(HitType type) { hit = type.ToString(); }
	public void addEventCategory(string category) { hit += ", category " + category; }
	public void addScreenName(string screenName) { hit += ", screen " + screenName; }
	public void addSessionControl(bool start) { hit += ", session control " + start; }
	public void sendHit() { Debug.Log("analytics hit (not sent): " + hit); }
}

public static class Analytics {
	public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

namespace FOG {
	public static class API {
		public static void GoToFog() { Debug.Log("FOG: cross-promotion page asked for"); }
	}
}

public class AdmobAd {
	static AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd(bool load) { Debug.Log("AdmobAd: interstitial load asked (" + load + ")"); }
	public void ShowInterstitialAd() { Debug.Log("AdmobAd: interstitial show asked"); }
}

// No ad ever loads here, so nothing sets this.
public static class AdmobAdListener {
	public static bool adRecieved;
}
