using AdNetwork;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests : World
{
    [Theory]
    [InlineData("OnButtonReward", "ad rewarded closed, reward granted")]
    [InlineData("OnButtonReward2", "ad rewarded closed, reward granted")]
    [InlineData("OnButtonInterstitial", "ad interstitial closed")]
    [InlineData("OnButtonInterstitial2", "ad interstitial closed")]
    public void EachAdButtonShowsTheCanvasUntilTheAdBegins(string button, string closed)
    {
        var (screen, canvas) = Scenes.AdTest();
        Assert.StartsWith("sound title_clear started", Host.Lines[0]);
        // The button is looked up by name, so each data row runs one public handler. A name that
        // isn't found makes GetMethod return null, and Invoke then throws.
        typeof(AdmobExample).GetMethod(button).Invoke(screen, null);
        Assert.True(canvas.activeSelf);
        // After the load time the canvas is gone again, so it covers only the loading phase of the
        // ad.
        Host.Run(Ad.LoadSeconds);
        Assert.False(canvas.activeSelf);
        Host.Run(Ad.ViewSeconds);
        Assert.Equal(closed, Host.Lines[^1]);
    }

    [Fact]
    public void ARewardWatchedToTheEndIsRewarded()
    {
        var (screen, _) = Scenes.AdTest();
        screen.OnButtonReward();
        // The run stops half a second short of load plus view, so the reward must not be granted
        // before the view time has fully passed.
        Host.Run(Ad.LoadSeconds + Ad.ViewSeconds - 0.5f);
        Assert.False((bool)Host.Read(screen, "isRewarded"));
        Host.Run(0.5f);
        Assert.True((bool)Host.Read(screen, "isRewarded"));
    }

    [Fact]
    public void CancelWhileLoadingStopsTheAdAndClosesTheCanvas()
    {
        var (screen, canvas) = Scenes.AdTest();
        screen.OnButtonReward();
        Host.Step();
        screen.OnButtonAdsCancel();
        Assert.False(canvas.activeSelf);
        // Only lines logged after the cancel are searched for a rewarded ad.
        int seen = Host.Lines.Count;
        Host.Run(Ad.LoadSeconds + Ad.ViewSeconds);
        Assert.DoesNotContain(Host.Lines.GetRange(seen, Host.Lines.Count - seen), l => l.StartsWith("ad rewarded"));
    }

    [Fact]
    public void BannerShowsPerSceneAndInBattleOnlyOverResultsOrHeroDialogs()
    {
        var ads = Host.Make("Ads").AddComponent<HP1Admob>();
        var clear = Host.Make("StageClear", active: false);
        clear.AddComponent<StageClearManager>();
        var hero = Host.Make("Hero", active: false);
        hero.AddComponent<Hp1HeroDialogManager>();
        bool ShownIn(string scene)
        {
            SceneManager.LoadScene(scene);
            // Half a second past the load time gives a banner requested on the scene change time
            // to appear.
            Host.Run(Ad.LoadSeconds + 0.5f);
            return ads.IsBannerShow();
        }
        Assert.True(ShownIn("Title"));
        Assert.False(ShownIn("Logo"));
        Assert.False(ShownIn("Battle"));
        clear.SetActive(true);
        Assert.True(ShownIn("Battle"));
        clear.SetActive(false);
        hero.SetActive(true);
        Assert.True(ShownIn("Battle"));
        hero.SetActive(false);
        ads.isBoolUseAds = false;
        Assert.True(ShownIn("Battle"));
        // The log must hold exactly three changes: shown for Title, hidden for Logo, shown for
        // Battle with results open. So a banner that is already up logs nothing again, even with
        // ads turned off.
        Assert.Equal(new[] { "ad banner shown", "ad banner hidden", "ad banner shown" }, Host.Lines.FindAll(l => l is "ad banner shown" or "ad banner hidden"));
    }

    [Fact]
    public void StageClearPaintsItsTextAndTweetsTheResult()
    {
        var (manager, result) = Scenes.StageClear(new Color(1, 0.5f, 0), "Stage 3 cleared!");
        Assert.Equal(new Color(1, 0.5f, 0), result.color);
        manager.OnButtonTweet();
        // The tweet text must arrive URL-encoded, with a space as %20 and "!" as %21.
        Assert.Equal("URL opened: " + string.Format(BaseParam.Instance.GetString("TWEET_URL"), "Stage%203%20cleared%21"), Host.Lines[^1]);
    }
}
