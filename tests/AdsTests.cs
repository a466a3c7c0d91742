using AppodealAds.Unity.Api;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one and refills what
    /// earlier tests showed or emptied.
    /// </summary>
    public AdsTests()
    {
        // Starting again loads every ad as at the game's start.
        Game.Manager.gameObject.SendMessage("Start");
    }

    [Fact]
    public void BannerShowsAtTheBottomUnlessAdsAreRemoved()
    {
        Assert.Equal(new[] { "Appodeal: banner shown at the bottom", "Appodeal: banner hidden" }, Game.Log(manager =>
        {
            manager.ShowBanner();
            manager.HideBanner();
        }));
        PlayerPrefs.SetString("RemoveAds", "true");
        try
        {
            Assert.Empty(Game.Log(manager => manager.ShowBanner()));
        }
        finally
        {
            PlayerPrefs.SetString("RemoveAds", "");
        }
    }

    [Fact]
    public void RewardedVideoDeliversTheStoredRewardOnceFinished()
    {
        Assert.Equal(new[] { "Appodeal: rewarded video shown" }, Game.Log(manager => manager.ShowRewardedVideo(50, "coins")));
        Assert.False(Game.Manager.HasRewardedVideo());
        Assert.Empty(Game.Log(manager => manager.ShowRewardedVideo(10, "gems")));
        // The manager reports the 50 coins it stored when the video was shown, not the 1 reward
        // the network passes, and the refused 10 gems request did not replace them.
        Assert.Contains("OnRewardedVideoCallBack: 50 coins", Game.Log(manager => Appodeal.finishRewardedVideo(1, "reward")));
    }

    [Fact]
    public void AppodealFirstPlacementFallsBackToChartboost()
    {
        Assert.Equal(new[] { "Appodeal: interstitial shown" }, Game.Log(manager => manager.OnGamePause()));
        Appodeal.initialize("", 0);
        Assert.Contains("Chartboost: interstitial shown at Default", Game.Log(manager => manager.OnGamePause()));
    }

    [Fact]
    public void ChartboostFirstPlacementFallsBackToAppodealThenNothing()
    {
        Assert.Equal(new[] { "Chartboost: interstitial shown at Default" }, Game.Log(manager => manager.OnGameFail()));
        // The first show used up the cached Chartboost interstitial, so the second call falls back
        // to Appodeal, whose interstitial stays loaded after showing.
        Assert.Equal(new[] { "Appodeal: interstitial shown" }, Game.Log(manager => manager.OnGameFail()));
        Appodeal.initialize("", 0);
        Assert.Empty(Game.Log(manager => manager.OnGameFail()));
    }

    [Fact]
    public void RemovedAdsSuppressEveryPlacement()
    {
        PlayerPrefs.SetString("RemoveAds", "true");
        try
        {
            Assert.Empty(Game.Log(manager =>
            {
                foreach (var placement in typeof(AdsPlacement).GetMethods())
                {
                    placement.Invoke(manager, null);
                }
            }));
        }
        finally
        {
            PlayerPrefs.SetString("RemoveAds", "");
        }
    }

    [Fact]
    public void ClosedChartboostInterstitialIsCachedAgain()
    {
        Game.Log(manager =>
        {
            manager.OnGameFail();
            Chartboost.closeInterstitial();
        });
        // Closing raised didCloseInterstitial, and Chartboost again holds an interstitial, so this
        // fail shows it instead of falling back to Appodeal.
        Assert.Equal(new[] { "Chartboost: interstitial shown at Default" }, Game.Log(manager => manager.OnGameFail()));
    }
}
