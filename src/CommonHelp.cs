/*
 * Keeps one ad, analytics and social helper alive across scene loads. Awake starts analytics,
 * loads a bottom smart banner, an interstitial and a Google rewarded video, initializes Unity Ads,
 * and signs in to the social platform through the nested GameCenterManager. The interstitial and
 * the rewarded video request a new ad after a close, reward or failed load, with delays run as
 * coroutines on this component. Other scripts reach it through sharedInstance to check readiness
 * and play ads, passing callbacks that fire when the user has earned the reward.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
using System.Runtime.InteropServices;
using UnityEngine.Advertisements;

public class CommonHelp : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; code that uses it before then gets a
	/// NullReferenceException.
	/// </summary>
	public static CommonHelp sharedInstance = null;

	//Test
	private bool enableTestMode = false;

	//友盟
    string umKey_iOS = "YOUR_UMENG_IOS_APP_KEY";
    string umKey_Android = "YOUR_UMENG_ANDROID_APP_KEY";

    /// <summary>
    /// Awake appends Application.version with no separator, so version 2.3 yields this prefix
    /// followed directly by 2.3.
    /// </summary>
    string iosChannel = "iosAppstore1.0";
    string androidChannel = "android_xiaomi1.0";

	//广告控件
	private BannerView bannerView;
	private InterstitialAd interstitial;

	//google广告
	string iosBanner = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
	string iosInner = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";
	string iosRewardVideo = "YOUR_ADMOB_IOS_REWARDED_UNIT_ID";

	string androidBanner = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID";
	string androidInner = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
	string androidRewardVideo = "YOUR_ADMOB_ANDROID_REWARDED_UNIT_ID";

    //unity广告
    string androidGameId = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    string iosGameId = "YOUR_UNITY_ADS_IOS_GAME_ID";

    //Action
    private System.Action<Reward> callback;

    /// <summary>
    /// Resolves only where the native symbol is linked into the player, as in an iOS build.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void iOSShare(string pngPath);


    /// <summary>
    /// Waits in scaled time, so a Time.timeScale of 0 holds back the pending action; the wait also
    /// ends unrun if this object is destroyed or deactivated.
    /// </summary>
    IEnumerator DelayDo(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null) {
			action ();
		}
	}

    void Awake()
    {
        // A duplicate destroys only this component and returns before any ad setup, so ads and
        // sign-in are started once per process.
        if (sharedInstance == null)
        {
            sharedInstance = this;
            // Passing the component keeps its whole root GameObject across scene loads.
            DontDestroyOnLoad(sharedInstance);
        }
        else
        {
            Destroy(this);
            return;
        }


        iosChannel += Application.version;
        androidChannel += Application.version;

        RegisterUMeng();
        RequestBanner();
        RequestInterstitial();
		RequestRewardVideo ();

        InitUnityAds();

        gcManager.RegisterGameCenter();
    }

    /// <summary>
    /// 友盟统计
    /// </summary>
    void RegisterUMeng()
    {
        // Uses the Android key and the channel string completed in Awake, on every platform.
        Umeng.Analytics.StartWithAppKeyAndChannelId(umKey_Android, androidChannel);
    }

   
    #region Google广告条

    /// <summary>
    /// 构造广告请求
    /// </summary>
    /// <returns></returns>
    private GoogleMobileAds.Api.AdRequest BuildAdRequest()
    {
        // In test mode the simulator and this device's identifier are registered as test devices;
        // the same flag is passed to Unity Ads initialization.
        if (enableTestMode)
        {

            return new GoogleMobileAds.Api.AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice(SystemInfo.deviceUniqueIdentifier).Build();

        }
        else
        {
            return new GoogleMobileAds.Api.AdRequest.Builder().Build();
        }
    }

    void RequestBanner()
    {
        // The banner is shown as soon as loading is requested; its failure handler is empty, so a
        // failed banner is not requested again.
        bannerView = new BannerView(androidBanner, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdFailedToLoad += this.BannerFailedLoaded;


        bannerView.LoadAd(BuildAdRequest());
        bannerView.Show();
    }

    void BannerFailedLoaded(object sender, AdFailedToLoadEventArgs args)
    {
    }
    #endregion

    #region Google 插页广告

    void RequestInterstitial()
    {

        //初始化
        // One InterstitialAd instance is reused. It is reloaded after every close or failed load.
        interstitial = new InterstitialAd(androidInner);

        // Handlers are attached before LoadAd so that even the first failure starts the retry
        // loop.
        interstitial.OnAdClosed += this.InterstitialClose;
        interstitial.OnAdFailedToLoad += this.InterstitialFailed;

        interstitial.LoadAd(BuildAdRequest());
    }

    void InterstitialFailed(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed load retries after 60 seconds, so a lasting failure costs one request per
        // minute.
        StartCoroutine(DelayDo(() =>
         {
             interstitial.LoadAd(BuildAdRequest());
         }, 60));
    }


    void InterstitialClose(object sender, EventArgs args)
    {
        // Loading again on close prepares the next ad for the next ShowInterstitial call.
        interstitial.LoadAd(BuildAdRequest());
    }

    /// <summary>
    /// Returns true only when a loaded ad was shown, after logging a gad event; while loading or
    /// after a failure it returns false so the caller can go on without an ad.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                Umeng.Analytics.Event("gad");
                interstitial.Show();
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Google 奖励视频广告

    public bool GoogleRewardedVideoIsReady()
    {
        // Reads the load state of the SDK's shared rewarded-video object.
        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void GoogleRewardedPlay(System.Action<Reward> callback)
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            Umeng.Analytics.Event("gad");
            // Stores the callback only when an ad is loaded; a later call replaces the stored one,
            // and if nothing is loaded the callback is never called.
            this.callback = callback;
            RewardBasedVideoAd.Instance.Show();
            
        }
    }

	void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// The callback is cleared after one use so a repeated reward event cannot grant twice; the
		// next video is requested 10 seconds later.
		if (callback != null) {
			callback (args);
			callback = null;
		}

		StartCoroutine (DelayDo (() => {

			RewardBasedVideoAd.Instance.LoadAd (BuildAdRequest (), androidRewardVideo);

		}, 10));
    }

	void RewardBasedVideoLoadedFailed(object sender, AdFailedToLoadEventArgs args)
	{
		// Retries a failed rewarded-video load after 60 seconds, as the interstitial does.
		StartCoroutine (DelayDo (() => {

			RewardBasedVideoAd.Instance.LoadAd (BuildAdRequest (), androidRewardVideo);

		}, 60));
	}

	void RequestRewardVideo() {

		RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Handlers are attached before the first load so that its reward or failure is handled.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideoLoadedFailed;

		rewardBasedVideo.LoadAd(BuildAdRequest(), androidRewardVideo);

	}
    #endregion

    #region UnityAd广告

    private void InitUnityAds()
    {
        // Validate Game ID
        string gameId = androidGameId;

        // The three checks run in order (empty ID, unsupported platform, already initialized), and
        // each one logs and returns without initializing.
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
            return;
        }
        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }
        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
            return;
        }

        // Set general debug information
        Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.",
                gameId, enableTestMode ? "enabled" : "disabled"));

        Advertisement.Initialize(gameId, enableTestMode);
    }


    public bool AdIsPrepared()
    {
        // Either placement counts as ready; rewardedVideo is checked first.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        else if (Advertisement.IsReady("video"))
        {
            return true;
        }
        return false;
    }


    public void PlayAds(Action<ShowResult> handle)
    {
        // Picks a placement in the same order as AdIsPrepared; if neither is ready it returns
        // without calling handle, so callers must not wait on it.
        string adsType = null;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            adsType = "rewardedVideo";
        }
        else if (Advertisement.IsReady("video"))
        {
            adsType = "video";
        }
        else
        {
            return;
        }

        Umeng.Analytics.Event("uad");
        ShowOptions options = new ShowOptions();
        // handle receives Finished, Skipped or Failed when the ad ends.
        options.resultCallback = handle;

        Advertisement.Show(adsType, options);
    }
    #endregion

    #region GameCenter

    /// <summary>
    /// Wraps Unity's Social API: each show or report call is skipped unless the local user is
    /// authenticated, and results are only logged.
    /// </summary>
    public class GameCenterManager
    {
        public bool GameCenterState = false;
        public string userInfo;

        public GameCenterManager()
        {

        }

        /// <summary>
        /// Authentication runs asynchronously; GameCenterState and userInfo are set only when
        /// HandleAuthenticated is called back.
        /// </summary>
        public void RegisterGameCenter()
        {

            // 创建可用云中心
            Social.localUser.Authenticate(HandleAuthenticated);


        }

        void HandleAuthenticated(bool success)
		{
			GameCenterState = success;
			Debug.Log ("*** HandleAuthenticated: success = " + success);


			if (success) {
				userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
					"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log (userInfo);


				
			} else {
				

			}

		}



        public void ShowAchievementsUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
        }

        public void ShowLeaderboardUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
        }
        //提交分数
        public void ReportScore(int number, string categoryId, System.Action<bool> handle)
        {

            // Nothing is sent when not signed in, and the caller gets no notice of it.
            if (Social.localUser.authenticated)
            {

                Social.ReportScore(number, categoryId, HandleScoreReported);

            }

        }

        //提交成就
        public void ReportProgress(int progress, string achievementId, System.Action<bool> handle)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(achievementId, progress, HandleProgressReported);
            }


        }

        public void HandleScoreReported(bool success)
        {
            Debug.Log("*** HandleScoreReported: success = " + success);

        }

        void HandleProgressReported(bool success)
        {
            Debug.Log("*** HandleProgressReported: success = " + success);

        }

        void HandleFriendsLoaded(bool success)
        {
            Debug.Log("*** HandleFriendsLoaded: success = " + success);

            foreach (IUserProfile friend in Social.localUser.friends)
            {
                Debug.Log("* friend = " + friend.ToString());
            }
        }

        void HandleAchievementsLoaded(IAchievement[] achievements)
        {
            Debug.Log("* HandleAchievementsLoaded");
            foreach (IAchievement achievement in achievements)
            {
                Debug.Log("* achievement = " + achievement.ToString());
            }
        }

        void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
        {
            Debug.Log("*** HandleAchievementDescriptionsLoaded");
            foreach (IAchievementDescription achievementDescription in achievementDescriptions)
            {
                Debug.Log("* achievementDescription = " + achievementDescription.ToString());
            }
        }
    }

    #endregion

    public static void Share()
    {
        Umeng.Analytics.Event("share");
        CaptureScreenshot("share.png");

    }

    public static string CaptureScreenshot(string fileName)
	{
		
        string filePath = string.Empty;
        // The capture is requested with only a file name; the method then builds the path where it
        // expects the file.
        Application.CaptureScreenshot(fileName);
        //设置路径
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            filePath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            filePath = Application.dataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            filePath = Application.dataPath;
            // Replace removes every /Assets, so a dataPath of C:/Game/Assets gives C:/Game, and
            // share.png becomes C:/Game/share.png.
            filePath = filePath.Replace("/Assets", "");
        }
        // On platforms not listed, filePath is still empty and the result is just /share.png.
        filePath = filePath + "/" + fileName;
        
        return filePath ;
    }


    public void UpdateScore(int number)
    {
        // Passes the categoryId field and no handle; nothing is reported unless the user is signed
        // in.
        gcManager.ReportScore(number, categoryId, null);
    }



    string categoryId = string.Empty;
    string achievementId = string.Empty;

    /// <summary>
    /// Built by the field initializer, so it already exists when Awake calls RegisterGameCenter.
    /// </summary>
    GameCenterManager gcManager = new GameCenterManager();



    public void Rate()
    {

        // Opens the store listing through a market: URI.
        Application.OpenURL( "market://details?id=com.example.wordpuzzle");
    }

    public void ShowLeaderboardUI()
    {
    }

    string iOSappid = "YOUR_IOS_APP_ID";



}
