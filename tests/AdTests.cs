/*
 * Starts whole game sessions through the Game host's command scripts and checks the ad layer by
 * the "[ads]" lines it prints and by the state it leaves behind. Some tests call ADManager and
 * RewardBasedVideoAd handlers directly to act like SDK events. Others restart with the same
 * Storage, so that purchases persist across restarts. Because ads are read from
 * Resources/AD/ADDATA.txt, one test moves that file away and always moves it back.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Level enters a level by clicking Continue and then Easy; Die has the DieTrigger touch an
    /// Enemy and then waits 1 s for the death to finish.
    /// </summary>
    const string Level = "wait 0.1\nclick Continue\nclick Easy\nwait 0.1";
    const string Die = "touch DieTrigger Enemy\nwait 1";

    // The rounds (1..n) whose commands showed an interstitial that was then loaded again.
    static string Shown(Game game, string commands, int n)
    {
        var shown = "";
        for (int i = 1; i <= n; i++)
        {
            var o = game.Do(commands);
            // A round counts only when one Do output has both the interstitial being shown and its
            // reload. So a show whose reload lands in a later round is not counted.
            if (o.Contains("[ads] showing ca-app-pub-3940256099942544/1033173712") && o.Contains("interstitial loaded"))
            {
                shown += i + " ";
            }
        }
        return shown;
    }

    [Fact]
    public void BannerLoadsAtTopOnceAtStart()
    {
        var game = new Game();
        // The first 0.1 s wait is enough for the banner to load at startup.
        Assert.Contains("[ads] banner at Top loaded ca-app-pub-3940256099942544/6300978111", game.Do("wait 0.1"));
        // Moving between screens after startup prints no ad line at all, so the banner is not
        // reloaded per screen.
        Assert.DoesNotContain("[ads]", game.Do("click ToFarm\nclick Back\nwait 0.1"));
        // The SDK's close after a tap on the banner: the old view goes before a new one loads.
        ADManager.Instance.BHandleOnAdClosed(null, EventArgs.Empty);
        // The close handler is called outside Do, so its output is read from the whole log in
        // Printed.
        Assert.Contains("[ads] destroyed ca-app-pub-3940256099942544/6300978111", game.Printed);
        Assert.Contains("[ads] banner at Top loaded", game.Do("wait 0.02"));
    }

    [Fact]
    public void InterstitialsOnEighthCollectsAndDeaths()
    {
        var farm = new Game();
        farm.Do("wait 0.1\nclick ToFarm");
        // Collecting shows an interstitial on the first collect and then on every eighth one,
        // giving rounds 1, 9 and 17 of 17.
        Assert.Equal("1 9 17 ", Shown(farm, "click Collect\nwait 0.1", 17));
        var level = new Game();
        level.Do(Level);
        // In a level, the first interstitial comes on the eighth death and then on every eighth
        // after that: 8, 16, 24 of 24.
        Assert.Equal("8 16 24 ", Shown(level, Die + "\nclick Replay", 24));
    }

    [Fact]
    public void VideoRevivesAtLastCheckpointAndStartsRound()
    {
        var game = new Game();
        // Checkpoint2 is touched before the death, so the revive should place the player there.
        game.Do(Level + "\ntouch Player Checkpoint2\n" + Die);
        Assert.Contains("[ads] showing ca-app-pub-3940256099942544/5224354917", game.Do("click ReliveAd\nwait 0.1"));
        Assert.True(Game.Find("Player").activeSelf);
        // x = 12 is where the player reappears after reviving at Checkpoint2, and ReliveNum then
        // counts one rewarded revive.
        Assert.Equal(12, Game.Find("Player").transform.position.x);
        Assert.Equal(1, EncryptionManager.GetInt("ReliveNum", 0));
        // A fresh session picks the locked shape form3 on Level1 and accepts the ad prompt. The
        // round then starts in GameScene with form 3 stored.
        new Game().Do("wait 0.1\nclick ToLevelMap\nwait 0.1\ntap Level1\nwait 0.1\nclick form3\nclick StartRound\nclick SelectYes\nwait 0.1");
        Assert.Equal("GameScene", GameStatus.Instance.gameStatusData.GetStringValue("GameScreenName"));
        Assert.Equal(3, DataManager.Instance.getData("SelectLevelData").GetNumberValue("form"));
    }

    [Fact]
    public void SkippedNotReadyAndFailedVideos()
    {
        var game = new Game();
        game.Do(Level + "\ntouch Player Checkpoint2\n" + Die);
        var video = RewardBasedVideoAd.Instance;
        // With the reward handler taken off, a finished video gives no revive. So of the two quick
        // ReliveAd clicks, one meets a video that is not ready and the other a video that closes
        // unrewarded, and both hints appear.
        video.OnAdRewarded -= ADManager.Instance.HandleRewardBasedVideoRewarded;
        var screen = game.Do("click ReliveAd\nclick ReliveAd\nwait 0.1\nprint");
        Assert.Contains("text \"广告还没有准备好\"", screen);
        Assert.Contains("text \"广告被跳过了\"", screen);
        Assert.False(Game.Find("Player").activeSelf);
        Assert.Equal(0, EncryptionManager.GetInt("ReliveNum", 0));
        // Three failed loads in a row produce only two "video loaded" lines within the next 0.02
        // s.
        for (int i = 0; i < 3; i++)
        {
            ADManager.Instance.HandleRewardBasedVideoFailedToLoad(video, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        // Splitting on the phrase gives one more piece than there are occurrences, hence the minus
        // one.
        Assert.Equal(2, game.Do("wait 0.02").Split("[ads] video loaded").Length - 1);
    }

    [Fact]
    public void MissingAdDataIsLoggedAndShownAndRequestsNothing()
    {
        // The file is moved over a temp file with overwrite on, and the finally block moves it
        // back, so a failing assert still restores it for other tests.
        var file = Path.Combine(AppContext.BaseDirectory, "Resources/AD/ADDATA.txt");
        var away = Path.GetTempFileName();
        File.Move(file, away, true);
        try
        {
            var game = new Game();
            var log = game.Printed;
            Assert.Contains("Error: GALLATEC:没有广告配置文件 Resources/AD/ADDATA", log);
            Assert.Equal("没有广告配置文件 Resources/AD/ADDATA", Game.Get<Text>("HintText").text);
            // The startup log and a farm collect are joined and checked together, so neither may
            // request an ad.
            Assert.DoesNotContain("[ads]", log + game.Do("wait 0.1\nclick ToFarm\nclick Collect\nwait 0.1"));
        }
        finally
        {
            File.Move(away, file, true);
        }
    }

    [Fact]
    public void RemoveAdsDropsBannerAndInterstitialsAfterRestart()
    {
        var game = new Game();
        game.Do("wait 0.1");
        // RemoveAds destroys the banner at once. A restart with the same storage still loads the
        // reward video but shows no banner and no interstitial.
        ADManager.Instance.RemoveAds();
        Assert.Contains("[ads] destroyed ca-app-pub-3940256099942544/6300978111", game.Printed);
        var o = new Game(game.Storage).Do("wait 0.1\nclick ToFarm\nclick Collect\nwait 0.1");
        Assert.Contains("video loaded", o);
        Assert.DoesNotContain("banner", o);
        Assert.DoesNotContain("showing", o);
    }
}
