/*
 * Keeps one persistent listener for MoreGamers banner events. It stores the latest click URL and
 * image in static fields for other code to read, and sends an analytics event when a banner fails
 * to load.
 */
using UnityEngine;
using MG.Utils;
using MG.Events;
using MG.Models;

public class MoreGamersListener : MonoBehaviour {
	
	[SerializeField] private bool m_debug = false;

    private static bool instanceCreated = false;
	
	// The URL when the banner is clicked.
	public static string m_URLToOpen = string.Empty;	
	
	// The banner fields.
	public static Texture2D m_bannerTexture;
	/// <summary>
	/// Only showAd is initialized to true; banner starts false.
	/// </summary>
	public static bool banner, showAd = true;	
	private void Awake()
	{
        // The static flag makes the first instance the only one. Later copies destroy themselves,
        // and the survivor lives across scene loads.
        if (instanceCreated)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        instanceCreated = true;

		// Readers see null here, not the empty string from the initializer, until a banner
		// arrives.
		m_URLToOpen = null;
		m_bannerTexture = null;
	}
	
	/* ======================================================*/    
	/* == Register/Unregister banner event handler ==========*/
	/* ======================================================*/
	private void OnEnable()
	{
		// The handlers are removed again in OnDisable, so a disabled or destroyed listener is not
		// called by these static events.
		MoreGamers.OnBannerReceived += this.OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad += this.OnBannerFailedToLoadHandler;
	}
	
	private void OnDisable()
	{		
		MoreGamers.OnBannerReceived -= this.OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad -= this.OnBannerFailedToLoadHandler;
	}
	
	void OnGUI()
	{
	}    
	
	/* =========================================*/    
	/* === Banner Event Handlers ===============*/
	/* =========================================*/    
	private void OnBannerReceivedHandler(object sender,  EventBannerArgs args)
	{
		if (m_debug)
			Debug.Log("Banner received: " + args.ClickURL);

		// Store click url and banner.
        m_URLToOpen = args.ClickURL;

        m_bannerTexture = args.Image;
	}
	
	private void OnBannerFailedToLoadHandler(System.Object sender, System.EventArgs eventArgs)
	{
		if (m_debug)
			Debug.Log("Banner failed to load");
		Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
		Analytics.gua.addEventCategory("Internal Advertisement");
		Analytics.gua.addScreenName("AdFailed");
		Analytics.gua.addSessionControl(false);
		Analytics.gua.sendHit();
	}	
}
