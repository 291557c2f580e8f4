using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using YamlDotNet;
using YamlDotNet.Serialization;
using GoogleMobileAds.Api;
/// <summary>
/// 这是个广告管理的类
/// 默认管理 奖励、插屏和底部横条banner 广告类型
/// </summary>
public class ADManager
{

    public static ADManager instance;

    static public bool ADTest = false;

    private bool isReward = false;

    private Action<bool> callback;

    public Action vOnclickCallback;
    public Action bOnclickCallback;
    public Action iOnclickCallback;
    public int loadMaxNum = 2;

    ADStatus BannerADStatus;
    ADStatus VideoADStatus;
    ADStatus InterstitialADStatus;

    // 奖励视频
    private RewardBasedVideoAd rewardBasedVideo;
    //插屏
    private InterstitialAd interstitial;
    // 底部banner
    private BannerView bannerView;

    /// <summary>
    /// 初始化广告管理，并设置广告参数
    /// </summary>
    public static void Init()
    {
        instance = new ADManager();
        DataManager.Instance.addData("RemoveAD").SetNumberValue("popAdStatus", EncryptionManager.GetInt("RemoveAD", 0));

        instance.Start();
    }
    /// <summary>
    /// 实例
    /// </summary>
    public static ADManager Instance
    {
        get
        {
            if (instance == null)
            {
                ADManager.Init();
            }
            return instance;
        }
    }
    /// <summary>
    /// 初始化广告类
    /// </summary>
    void Start()
    {
        InitADStatus(out BannerADStatus);
        InitADStatus(out VideoADStatus);
        InitADStatus(out InterstitialADStatus);

        // 读取广告配置文件
        var serializeData = Resources.Load("AD/ADDATA");
        if (serializeData)
        {
            var packageData = serializeData.ToString();

            // 解析广告数据 YAML serializeData
            var yaml = new Deserializer();
            var adData = yaml.Deserialize<Dictionary<string, string>>(new StringReader(packageData));
            string targetAd = string.Empty;
#if UNITY_ANDROID
            targetAd = "android";
#elif UNITY_IOS
            targetAd = "ios";
#endif
            if (ADTest)
            {
                if (adData.ContainsKey(targetAd + "_v"))
                {
                    adData[targetAd + "_v"] = "ca-app-pub-3940256099942544/5224354917";
                }
                if (adData.ContainsKey(targetAd + "_i"))
                {
                    adData[targetAd + "_i"] = "ca-app-pub-3940256099942544/1033173712";
                }
                if (adData.ContainsKey(targetAd + "_b"))
                {
                    adData[targetAd + "_b"] = "ca-app-pub-3940256099942544/6300978111";
                }
            }

            if (adData != null && adData.ContainsKey(targetAd))
            {
                // 初始化广告SDK
                MobileAds.Initialize(adData[targetAd]);

                if (adData.ContainsKey(targetAd + "_v"))
                {
                    initVideo(adData[targetAd + "_v"]);
                }

                if (adData.ContainsKey(targetAd + "_i"))
                {
                    InterstitialADStatus.adId = adData[targetAd + "_i"];
                    RequestInterstitial();
                }

                if (adData.ContainsKey(targetAd + "_b"))
                {
                    BannerADStatus.adId = adData[targetAd + "_b"];
                    RequestBanner();
                }

            }
            else
            {
                Debug.LogWarning("GALLATEC:没有广告ID 配置文件位置Resources/AD/ADDATA");
                UIController.Instance.PushHint("没有广告ID", "没有广告ID 配置文件位置Resources/AD/ADDATA", null, true);
            }
        }
        else
        {
            Debug.LogError("GALLATEC:没有广告配置文件 Resources/AD/ADDATA");
            UIController.Instance.PushHint("没有广告ID", "没有广告配置文件 Resources/AD/ADDATA", null, true);
        }

    }

    void InitADStatus(out ADStatus ads)
    {
        ads = new ADStatus();
        ads.loadNum = 0;
        ads.adId = string.Empty;
    }

    #region 视频广告接口
    /// <summary>
    /// 初始化视频广告
    /// </summary>
    /// <param name="key"></param>
    private void initVideo(string key)
    {
        VideoADStatus.adId = key;
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        this.RequestRewardBasedVideo();
    }

    // 请求视频广告
    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, VideoADStatus.adId);
    }

    //监听视频载入成功
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }
    //监听视频载入不成功
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (VideoADStatus.loadNum < loadMaxNum)
        {
            VideoADStatus.loadNum++;
            this.RequestRewardBasedVideo();
        }
    }
    //播放视频
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }
    //视频播放开始
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    private void sendCallback()
    {
        if (isReward)
        {
            callback(true);
        }
        else
        {
            callback(false);
            UIController.Instance.PushHint("adError", "广告被跳过了", null, false);
        }
        callback = null;
        isReward = false;
    }

    //视频播放关闭事件
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (callback != null)
        {
            Timer.Instance.DelayInvoke(0f, () =>
            {
                sendCallback();
            });
        }

        this.RequestRewardBasedVideo();
    }
    //观看完视频事件
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isReward = true;
    }
    //点击视频播放进入应用程序
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        isReward = true;
        if (vOnclickCallback != null)
        {
            vOnclickCallback();
        }
    }

    #endregion

    #region  插屏广告接口
    //请求插屏视频
    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialADStatus.adId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleOnAdOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (InterstitialADStatus.loadNum < loadMaxNum)
        {
            InterstitialADStatus.loadNum++;
            this.interstitial.Destroy();
            this.RequestInterstitial();
        }
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        this.interstitial.Destroy();
        this.RequestInterstitial();
    }

    public void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
        if (iOnclickCallback != null)
        {
            iOnclickCallback();
        }
    }
    #endregion

    #region  banner广告接口
    //请求banner广告
    private void RequestBanner()
    {
        if (DataManager.Instance.getData("RemoveAD").GetNumberValue("popAdStatus") == 1)
        {
            return;
        }

        bannerView = new BannerView(BannerADStatus.adId, AdSize.SmartBanner, AdPosition.Top);
        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.BHandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.BHandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.bannerView.OnAdOpening += this.BHandleOnAdOpened;
        // Called when the ad is closed.
        this.bannerView.OnAdClosed += this.BHandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.BHandleOnAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();
        this.bannerView.LoadAd(request);
    }

    public void BHandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public void BHandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (BannerADStatus.loadNum < loadMaxNum)
        {
            BannerADStatus.loadNum++;
            this.bannerView.Destroy();
            this.RequestBanner();
        }
    }

    public void BHandleOnAdOpened(object sender, EventArgs args)
    {
    }

    public void BHandleOnAdClosed(object sender, EventArgs args)
    {
        this.bannerView.Destroy();
        this.RequestBanner();
    }

    public void BHandleOnAdLeftApplication(object sender, EventArgs args)
    {
        if (bOnclickCallback != null)
        {
            bOnclickCallback();
        }
    }
    #endregion




    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <returns></returns>
    public bool ShowIntersitialAd()
    {
        if (DataManager.Instance.getData("RemoveAD").GetNumberValue("popAdStatus") == 1)
        {
            return true;
        }

        if (InterstitialADStatus.adId == string.Empty)
        {
            UIController.Instance.PushHint("没有广告ID", "没有广告配置文件 Resources/AD/ADDATA", null, true);
            return false;
        }

        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            return true;
        }
        else
        {
            if (InterstitialADStatus.loadNum >= loadMaxNum)
            {
                InterstitialADStatus.loadNum = 0;
                this.interstitial.Destroy();
                this.RequestInterstitial();
            }
        }
        return false;
    }

    /// <summary>
    /// 播放奖励视频
    /// </summary>
    /// <param name="callback"></param>
    public void ShowRewardAd(Action<bool> callback)
    {
        if (VideoADStatus.adId == string.Empty)
        {
            UIController.Instance.PushHint("没有广告ID", "没有广告配置文件 Resources/AD/ADDATA", null, true);
            return;
        }

        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            this.callback = callback;
        }
        else
        {
            if (VideoADStatus.loadNum >= loadMaxNum)
            {
                VideoADStatus.loadNum = 0;
                this.RequestRewardBasedVideo();
            }
            UIController.Instance.PushHint("ShowRewardedAd", "广告还没有准备好");
        }
    }

    /// <summary>
    /// 隐藏界面顶部的横条广告
    /// </summary>
    public void HideBannerAdTop()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public void RemoveAds()
    {
        DataManager.Instance.getData("RemoveAD").SetNumberValue("popAdStatus", 1);
        EncryptionManager.SetInt("RemoveAD", 1);
        EncryptionManager.Save();
        HideBannerAdTop();
    }
}
