using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GoogleAdMobController : MonoBehaviour
{
    public static GoogleAdMobController Instance;


    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    public RewardedAd rewardedAd;

    public UnityEvent OnAdLoadedEvent;
    public UnityEvent OnAdFailedToLoadEvent;
    public UnityEvent OnAdOpeningEvent;
    public UnityEvent OnAdFailedToShowEvent;
    public UnityEvent OnUserEarnedRewardEvent;
    public UnityEvent OnAdClosedEvent;
    public UnityEvent OnAdLeavingApplicationEvent;

    public Text fpsMeter;
    public Text statusText;
    public bool showFpsMeter = true;

    private float deltaTime;

    private System.Action InterstitialCallback;

    #region GUI

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void Start()
    {
        MobileAds.SetiOSAppPauseOnBackground(true);

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize((InitializationStatus initStatus) =>
        {
            RequestAndLoadInterstitialAd();
            RequestAndLoadRewardedAd();
        });
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("unity-admob-sample")
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    #endregion

    #region INTERSTITIAL
    public void RequestAndLoadInterstitialAd()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        if (this.interstitialAd != null)
        {
            this.interstitialAd.Destroy();
        }

        this.interstitialAd = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitialAd.OnAdLoaded += (sender, args) =>
        {
            this.OnAdLoadedEvent.Invoke();
        };
        // Called when an ad request failed to load.
        this.interstitialAd.OnAdFailedToLoad += (sender, args) =>
        {
            this.OnAdFailedToLoadEvent.Invoke();
        };
        // Called when an ad is shown.
        this.interstitialAd.OnAdOpening += (sender, args) =>
        {
            this.OnAdOpeningEvent.Invoke();
        };
        // Called when the ad is closed.
        this.interstitialAd.OnAdClosed += (sender, args) =>
        {
            this.OnAdClosedEvent.Invoke();
        };
        // Called when the ad click caused the user to leave the application.
        this.interstitialAd.OnAdLeavingApplication += (sender, args) =>
        {
            this.OnAdLeavingApplicationEvent.Invoke();
        };

        this.interstitialAd.LoadAd(this.CreateAdRequest());
    }

    public void ShowInterstitialAd(System.Action callback)
    {
        InterstitialCallback = callback;

        if (this.interstitialAd.IsLoaded() && !Application.isEditor && Backend.Instance.NoADSAllowed() == 0)
        {
            interstitialAd.OnAdClosed += OnAdClosed;
            interstitialAd.OnAdFailedToLoad += OnAdClosed;
            this.interstitialAd.Show();
        }
        else
        {
            callback();
        }
    }

    void OnAdClosed(object sender, System.EventArgs args)
    {
        InterstitialCallback();

        interstitialAd.OnAdClosed -= OnAdClosed;
        interstitialAd.OnAdFailedToLoad -= OnAdClosed;      
    }

    public void DestroyInterstitialAd()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Destroy();
        }
    }

    #endregion

    #region REWARDED

    public void RequestAndLoadRewardedAd()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        this.rewardedAd = new RewardedAd(adUnitId);

        // Called when an ad request has successfully loaded.
        rewardedAd.OnAdLoaded += (sender, args) =>
        {
            this.OnAdLoadedEvent.Invoke();
        };
        // Called when an ad request failed to load.
        rewardedAd.OnAdFailedToLoad += (sender, args) =>
        {
            this.OnAdFailedToLoadEvent.Invoke();
        };
        // Called when an ad is shown.
        rewardedAd.OnAdOpening += (sender, args) =>
        {
            this.OnAdOpeningEvent.Invoke();
        };
        // Called when an ad fails to show.
        rewardedAd.OnAdFailedToShow += (sender, args) =>
        {
            this.OnAdFailedToShowEvent.Invoke();
        };
        // Called when the ad is closed.
        rewardedAd.OnAdClosed += (sender, args) =>
        {
            this.OnAdClosedEvent.Invoke();
        };
        // Called when the user should be rewarded for interacting with the ad.
        rewardedAd.OnUserEarnedReward += (sender, args) =>
        {
            this.OnUserEarnedRewardEvent.Invoke();
        };
        // Load the rewarded ad with the request.
        this.rewardedAd.LoadAd(this.CreateAdRequest());
    }

    public void ShowRewardedAd()
    {
        if (this.rewardedAd != null)
        {
            this.rewardedAd.Show();
        }
    }
    #endregion

}
