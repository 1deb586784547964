/*
 * Reserves the top strip of the screen for a banner ad and shows a Google Mobile Ads banner there.
 * Awake shrinks the viewport of the cameras found at that moment, so the banner does not cover the
 * scene. Start then creates the banner, or reuses one an earlier instance left in the static
 * field, and shows it. OnDestroy only hides the banner, so a later instance can show the same
 * banner again. Each ad event handler only writes a log line.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAds : MonoBehaviour
{
	private static GoogleAds _instance;

	/// <summary>
	/// Static, so one banner is shared by every GoogleAds instance and survives this object being
	/// destroyed.
	/// </summary>
	private static BannerView _bannerView;

	private void Awake()
	{
		RefreshCameras ();
	}

	private void Start()
	{
		RequestBanner();
		_bannerView.Show ();
	}

	private void OnDestroy()
	{
		// Hides but never destroys the banner, because RequestBanner returns the stored banner for
		// the next instance's Start to show.
		_bannerView.Hide ();
	}

	#region	GoogleAdMob

	/// <summary>
	/// 상단 bannerView 영역을 제외한 나머지 영역만 Cameras가 보이도록 재설정
	/// </summary>
	private void RefreshCameras()
	{
		// The banner height is worked out in dp from the physical screen size. A diagonal of 6
		// inches or more gets 90 dp, anything smaller gets 32 dp. Dp are turned into pixels with
		// dpi/160. Example: 1080x1920 at 480 dpi gives 2.25 by 4 inches, a diagonal of about 4.59
		// and so 32 dp, which is 96 px; restHeight is then (1920-96)/1920 = 0.95.
		float screenWidthInch = Screen.width / Screen.dpi;
		float screenHeightInch = Screen.height / Screen.dpi;
		float screenDiagonalInch = Mathf.Sqrt (Mathf.Pow(screenWidthInch,2) + Mathf.Pow(screenHeightInch, 2));

		bool smartDevice = (screenDiagonalInch >= 6f);
		float bannerHeight = (smartDevice ? 90 : 32) * Screen.dpi / 160f;

		float restHeight = (Screen.height - bannerHeight) / Screen.height;

		// Only the cameras found when this runs are changed. Each camera keeps its x, y and width
		// and only its height is scaled, so the top edge drops below the banner. A second call
		// would scale the current rects again.
		Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
		foreach( Camera camera in cameras )
		{
			if (camera.GetComponent<GoogleAdIgnore>() != null) {
				continue;
			}
			Rect rect = camera.rect;
			camera.rect = new Rect( rect.x, rect.y, rect.width, rect.height * restHeight);
		}
	}

	private void RequestBanner() {
		// Makes a second call, or a second instance, reuse the existing banner instead of creating
		// another one.
		if (_bannerView != null) {
			return;
		}

		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Create a smart banner at the top of the screen.
		_bannerView = new BannerView(adUnitId, AdSize.SMART_BANNER, AdPosition.Top);

		// Register for ad events.
		_bannerView.AdLoaded += HandleAdLoaded;
		_bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		_bannerView.AdOpened += HandleAdOpened;
		_bannerView.AdClosing += HandleAdClosing;
		_bannerView.AdClosed += HandleAdClosed;
		_bannerView.AdLeftApplication += HandleAdLeftApplication;

		// Load a banner ad.
		_bannerView.LoadAd(createAdRequest());
	}	
	
	/// <summary>
	/// 구글 Ad에 넘길 AdRequest를 만들어 리턴
	/// </summary>
	/// <returns>The ad request.</returns>
	private AdRequest createAdRequest() {

		return new AdRequest.Builder().
							AddTestDevice(AdRequest.TestDeviceSimulator).
							AddTestDevice("TEST_DEVICE_ID").
							AddKeyword("game").
							SetGender(Gender.Unknown).
							TagForChildDirectedTreatment(false).
							Build();
	}

	#region 배너형 광고 델리게이트 부분
	/// <summary>
	/// The event handlers only log; none of them changes the banner or the cameras.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
			LogUtils.Log ("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		LogUtils.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
			LogUtils.Log("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		LogUtils.Log("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
			LogUtils.Log("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
			LogUtils.Log("HandleAdLeftApplication event received");
	}

	#endregion 배너형 광고 델리게이트 부분

	#endregion GoogleAdMob
}
