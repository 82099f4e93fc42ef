using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdTests : World
{
    (AdmobExample screen, GameObject canvas) AdScreen()
    {
        var scene = Host.Make("AdTest", active: false);
        Host.Make("Ads", scene).AddComponent<HP1Admob>();
        var canvas = Host.Make("AdLoadCanvas", scene, false);
        canvas.AddComponent<DialogManager>();
        var screen = Host.Make("Buttons", scene).AddComponent<AdmobExample>();
        screen.adLoadCanvas = canvas.AddComponent<Canvas>();
        scene.SetActive(true);
        Host.Step();
        return (screen, canvas);
    }

    [Theory]
    [InlineData("OnButtonReward", "ad rewarded closed, reward granted")]
    [InlineData("OnButtonReward2", "ad rewarded closed, reward granted")]
    [InlineData("OnButtonInterstitial", "ad interstitial closed")]
    [InlineData("OnButtonInterstitial2", "ad interstitial closed")]
    public void EachAdButtonShowsTheCanvasUntilTheAdBegins(string button, string closed)
    {
        var (screen, canvas) = AdScreen();
        Assert.StartsWith("sound title_clear started", Host.Lines[0]);
        typeof(AdmobExample).GetMethod(button).Invoke(screen, null);
        Assert.True(canvas.activeSelf);
        Host.Run(AdNetwork.Ad.LoadSeconds);
        Assert.False(canvas.activeSelf);
        Host.Run(AdNetwork.Ad.ViewSeconds);
        Assert.Equal(closed, Host.Lines[^1]);
    }

    [Fact]
    public void ARewardWatchedToTheEndIsRewarded()
    {
        var (screen, _) = AdScreen();
        screen.OnButtonReward();
        Host.Run(AdNetwork.Ad.LoadSeconds + AdNetwork.Ad.ViewSeconds - 0.5f);
        Assert.False((bool)Host.Read(screen, "isRewarded"));
        Host.Run(0.5f);
        Assert.True((bool)Host.Read(screen, "isRewarded"));
    }

    [Fact]
    public void CancelWhileLoadingStopsTheAdAndClosesTheCanvas()
    {
        var (screen, canvas) = AdScreen();
        screen.OnButtonReward();
        Host.Step();
        screen.OnButtonAdsCancel();
        Assert.False(canvas.activeSelf);
        int seen = Host.Lines.Count;
        Host.Run(AdNetwork.Ad.LoadSeconds + AdNetwork.Ad.ViewSeconds);
        Assert.DoesNotContain(Host.Lines.GetRange(seen, Host.Lines.Count - seen), l => l.StartsWith("ad rewarded"));
    }

    [Fact]
    public void BannerShowsPerSceneAndInBattleOnlyOverResultsOrHeroDialogs()
    {
        var ads = Host.Make("Ads").AddComponent<HP1Admob>();
        var clear = Host.Make("StageClear", active: false).AddComponent<StageClearManager>();
        var hero = Host.Make("Hero", active: false).AddComponent<Hp1HeroDialogManager>();
        bool ShownIn(string scene)
        {
            SceneManager.LoadScene(scene);
            Host.Run(AdNetwork.Ad.LoadSeconds + 0.5f);
            return ads.IsBannerShow();
        }
        Assert.True(ShownIn("Title"));
        Assert.False(ShownIn("Logo"));
        Assert.False(ShownIn("Battle"));
        clear.gameObject.SetActive(true);
        Assert.True(ShownIn("Battle"));
        clear.gameObject.SetActive(false);
        hero.gameObject.SetActive(true);
        Assert.True(ShownIn("Battle"));
        hero.gameObject.SetActive(false);
        ads.isBoolUseAds = false;
        Assert.True(ShownIn("Battle"));
        Assert.Equal(new[] { "ad banner shown", "ad banner hidden", "ad banner shown" }, Host.Lines.FindAll(l => l is "ad banner shown" or "ad banner hidden"));
    }

    [Fact]
    public void StageClearPaintsItsTextAndTweetsTheResult()
    {
        var screen = Host.Make("StageClear", active: false);
        var result = Label("Result", screen);
        result.text = "Stage 3 cleared!";
        var manager = screen.AddComponent<StageClearManager>().Wire("uiColor", new Color(1, 0.5f, 0)).Wire("resultText", result);
        screen.SetActive(true);
        Assert.Equal(new Color(1, 0.5f, 0), result.color);
        manager.OnButtonTweet();
        Assert.Equal("URL opened: " + string.Format(BaseParam.Instance.GetString("TWEET_URL"), "Stage%203%20cleared%21"), Host.Lines[^1]);
    }
}
