using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DialogTests : World
{
    [Fact]
    public void LicenceDialogShowsAPanelPerTextAndClosesOnOkOrCancel()
    {
        var panel = Host.Prefab("Panel");
        Label("Name", panel);
        Label("Content", panel);
        var dialog = Host.Make("Licence", active: false);
        var scroll = Host.Make("Scroll", dialog).AddComponent<ScrollRect>();
        scroll.content = Host.Make("Content", scroll.gameObject).GetComponent<RectTransform>();
        var manager = dialog.AddComponent<Hp1HeroDialogManager>();
        dialog.AddComponent<LicenseManager>().Wire("scrollRect", scroll).Wire("licensePanelPrefab", panel).Wire("licenseTexts", new[] {
            new TextAsset("{\"title\": \"A\", \"content\": \"MIT\"}"), new TextAsset("{\"title\": \"B\", \"content\": \"line\r\nbreak\"}") });
        dialog.SetActive(true);

        Assert.Equal(new[] { "A", "MIT", "B", "linebreak" }, System.Array.ConvertAll(scroll.content.GetComponentsInChildren<Text>(), t => t.text));
        manager.OnButtonOK();
        Assert.False(dialog.activeSelf);
        dialog.SetActive(true);
        manager.OnButtonCancel();
        Assert.False(dialog.activeSelf);
        Assert.Equal(2, Host.Lines.FindAll(l => l.StartsWith("sound OK_Button played once")).Count);
    }

    (GameObject dialog, DialogManager manager, ProfileManager profile, EventSystem events) Profile()
    {
        var events = Host.Make("EventSystem").AddComponent<EventSystem>();
        var dialog = Host.Make("Profile", active: false);
        var manager = dialog.AddComponent<DialogManager>();
        var profile = dialog.AddComponent<ProfileManager>();
        foreach (var field in new[] { "playerNameText", "playTimeText", "totalRetryText", "totalTurnText", "totalDamageText", "versionText", "starText" })
            profile.Wire(field, Label(field, dialog));
        return (dialog, manager, profile, events);
    }

    [Theory]
    [InlineData(3725f, "1:02:05")]
    [InlineData(125f, "02:05")]
    public void ProfileDialogShowsTheSavedData(float playTime, string shown)
    {
        var main = SaveData.Instance.main;
        (main.playerName, main.totalRetry, main.totalTurn, main.totalDamage, main.playTime) = ("Hero", 3, 120, 4500, playTime);
        SaveData.Instance.rush.stars[2] = 2;
        var (dialog, _, _, _) = Profile();
        dialog.SetActive(true);
        Host.Step();

        Assert.Equal(new[] { "Hero", shown, "3", "120", "4500", Application.version, "2" }, System.Array.ConvertAll(dialog.GetComponentsInChildren<Text>(), t => t.text));
    }

    [Theory]
    [InlineData(SystemLanguage.Japanese, "PRIVACY_POLICY_URL_JP")]
    [InlineData(SystemLanguage.ChineseSimplified, "PRIVACY_POLICY_URL_SC")]
    [InlineData(SystemLanguage.ChineseTraditional, "PRIVACY_POLICY_URL_TC")]
    [InlineData(SystemLanguage.French, "PRIVACY_POLICY_URL_EN")]
    public void ProfileOkOpensThePrivacyPolicyOfTheLanguage(SystemLanguage language, string key)
    {
        Application.systemLanguage = language;
        SystemConfig.LoadConfig();
        var (dialog, manager, _, _) = Profile();
        dialog.SetActive(true);
        manager.OnButtonOK();

        Assert.Equal("URL opened: " + BaseParam.Instance.GetString(key), Host.Lines[^1]);
        Assert.True(dialog.activeSelf);
    }

    [Fact]
    public void ProfileClosesOnCancelAndOnEscapeOnlyWhileTheEventSystemIsOn()
    {
        var (dialog, manager, _, events) = Profile();
        dialog.SetActive(true);
        manager.OnButtonCancel();
        Assert.False(dialog.activeSelf);

        dialog.SetActive(true);
        events.enabled = false;
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(dialog.activeSelf);
        events.enabled = true;
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void ACallbackRegisteredTwiceRunsOnce()
    {
        var manager = Host.Make("Dialog").AddComponent<DialogManager>();
        int calls = 0;
        DialogManagerCallback callback = (sender, type) => calls++;
        manager.RegisterDialogCallback(callback);
        manager.RegisterDialogCallback(callback);
        manager.OnButtonOK();
        Assert.Equal(1, calls);
    }

    (UnlockCheckManager checker, GameObject dialog, Text text) Unlock(System.Action done)
    {
        var root = Host.Make("Unlock", active: false);
        var dialog = Host.Make("UnlockDialog", root, false);
        var text = Label("Message", dialog);
        dialog.AddComponent<DialogManager>();
        dialog.AddComponent<UnlockDialogItem>().Wire("stageText", text);
        var ending = Host.Prefab("Ending");
        ending.SetActive(false);
        ending.AddComponent<DialogManager>();
        var checker = root.AddComponent<UnlockCheckManager>().Wire("unlockDialogObject", dialog).Wire("endingDialogObjectPrefab", ending);
        checker.RegisterUnlockCheckedCallback(new UnlockCheckedCallback(done));
        root.SetActive(true);
        return (checker, dialog, text);
    }

    [Fact]
    public void UnlockCheckShowsEachDueStageThenSavesAndCallsBack()
    {
        var rush = SaveData.Instance.rush;
        rush.defeated[0] = rush.defeated[1] = true;
        rush.stars[0] = rush.stars[1] = 3;
        int done = 0;
        var (_, dialog, text) = Unlock(() => done++);

        Assert.Equal(string.Format(BaseParam.Instance.GetString("UNLOCK_TEXT"), 1), text.text);
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("sound unlock"));
        Host.Step();
        Assert.StartsWith("sound unlock played once", Host.Lines[^1]);
        dialog.GetComponent<DialogManager>().OnButtonOK();
        Assert.Equal(string.Format(BaseParam.Instance.GetString("UNLOCK_TEXT"), 2), text.text);
        dialog.GetComponent<DialogManager>().OnButtonOK();
        Assert.False(dialog.activeSelf);
        Host.Run(1f);
        Assert.Equal(1, done);

        Restart();
        Assert.Equal(new[] { false, true, true, false, false, false }, SaveData.Instance.rush.unlocked);
    }

    [Fact]
    public void EndingShowsOnceAtEighteenStars()
    {
        SaveData.Instance.rush.stars = new[] { 3, 3, 3, 3, 3, 3 };
        SaveData.Instance.rush.unlocked = new[] { true, true, true, true, true, true };
        var (checker, _, _) = Unlock(() => { });
        var ending = checker.transform.GetChild(1).GetComponent<DialogManager>();
        Assert.True(ending.gameObject.activeSelf);
        ending.OnButtonOK();
        Host.Run(1f);

        Restart();
        int done = 0;
        (checker, _, _) = Unlock(() => done++);
        Assert.False(checker.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, done);
    }

    [Fact]
    public void TooFewStarsShowNothingAndCallBackAtOnce()
    {
        SaveData.Instance.rush.defeated[0] = true;
        int done = 0;
        var (_, dialog, _) = Unlock(() => done++);
        Assert.False(dialog.activeSelf);
        Assert.Equal(1, done);
    }

    [Fact]
    public void SoundTestPlaysOpAfterFourSecondsAndFadesItOut()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), "{\"bgmVolume\": 0.5}");
        Host.Make("SoundTest").AddComponent<SoundExp>();
        Host.Run(4f);
        Assert.Empty(Host.Lines);
        Host.Step();
        Assert.Equal("sound OP started, volume 0.5, looping", Host.Lines[^1]);
        Host.Run(3f);
        var bgm = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.Equal((0f, false), (bgm.volume, bgm.isPlaying));
        Assert.Equal("sound OP stopped", Host.Lines[^1]);
    }
}
