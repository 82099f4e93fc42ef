using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : World
{
    static string[] Texts(Component screen) => System.Array.ConvertAll(screen.GetComponentsInChildren<Text>(), t => t.text);

    [Fact]
    public void LicenceDialogShowsAPanelPerTextAndClosesOnOkOrCancel()
    {
        var (dialog, manager, content) = Scenes.Licence("{\"title\": \"A\", \"content\": \"MIT\"}", "{\"title\": \"B\", \"content\": \"line\r\nbreak\"}");
        // The second licence's CRLF must be removed outright, giving "linebreak" and not a space
        // or a newline.
        Assert.Equal(new[] { "A", "MIT", "B", "linebreak" }, Texts(content));
        manager.OnButtonOK();
        Assert.False(dialog.activeSelf);
        dialog.SetActive(true);
        manager.OnButtonCancel();
        Assert.False(dialog.activeSelf);
        // One OK_Button sound is expected per close, one for OK and one for Cancel.
        Assert.Equal(2, Host.Lines.FindAll(l => l.StartsWith("sound OK_Button played once")).Count);
    }

    [Theory]
    [InlineData(3725f, "1:02:05")]
    [InlineData(125f, "02:05")]
    public void ProfileDialogShowsTheSavedData(float playTime, string shown)
    {
        var save = SaveData.Instance;
        (save.main.playerName, save.main.totalRetry, save.main.totalTurn, save.main.totalDamage, save.main.playTime, save.rush.stars[2]) = ("Hero", 3, 120, 4500, playTime, 2);
        var (dialog, _, _) = Scenes.Profile();
        // The play time is shown as h:mm:ss when there is an hour: 3725 s is 1 h, 2 min, 5 s, so
        // "1:02:05". Without an hour it is mm:ss: 125 s shows as "02:05".
        Assert.Equal(new[] { "Hero", shown, "3", "120", "4500", Application.version, "2" }, Texts(dialog.transform));
    }

    [Theory]
    [InlineData(SystemLanguage.Japanese, "PRIVACY_POLICY_URL_JP")]
    [InlineData(SystemLanguage.ChineseSimplified, "PRIVACY_POLICY_URL_SC")]
    [InlineData(SystemLanguage.ChineseTraditional, "PRIVACY_POLICY_URL_TC")]
    [InlineData(SystemLanguage.French, "PRIVACY_POLICY_URL_EN")]
    public void ProfileOkOpensThePrivacyPolicyOfTheLanguage(SystemLanguage language, string key)
    {
        Application.systemLanguage = language;
        // The config is reloaded after the language is set, so the dialog sees it. French has no
        // key of its own and must use the English URL.
        SystemConfig.LoadConfig();
        var (dialog, manager, _) = Scenes.Profile();
        manager.OnButtonOK();
        Assert.Equal("URL opened: " + BaseParam.Instance.GetString(key), Host.Lines[^1]);
        // OK opens the URL but leaves the profile open.
        Assert.True(dialog.activeSelf);
    }

    [Fact]
    public void ProfileClosesOnCancelAndOnEscapeOnlyWhileTheEventSystemIsOn()
    {
        var (dialog, manager, events) = Scenes.Profile();
        manager.OnButtonCancel();
        Assert.False(dialog.activeSelf);
        dialog.SetActive(true);
        // With the event system disabled, Escape must not close the dialog; the same key closes it
        // once the system is enabled again.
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
        // Registering the same delegate twice must not make it run twice.
        Assert.Equal(1, calls);
    }

    [Fact]
    public void UnlockCheckShowsEachDueStageThenSavesAndCallsBack()
    {
        var rush = SaveData.Instance.rush;
        // Stages 0 and 1 are beaten with three stars each, so two unlock dialogs are expected,
        // formatted with 1 and then 2.
        rush.defeated[0] = rush.defeated[1] = true;
        rush.stars[0] = rush.stars[1] = 3;
        int done = 0;
        var (_, dialog, text) = Scenes.Unlock(() => done++);

        Assert.Equal(string.Format(BaseParam.Instance.GetString("UNLOCK_TEXT"), 1), text.text);
        // No sound plays until the first host step after the scene is built.
        Assert.Empty(Host.Lines);
        Host.Step();
        Assert.StartsWith("sound unlock played once", Host.Lines[^1]);
        dialog.OnButtonOK();
        Assert.Equal(string.Format(BaseParam.Instance.GetString("UNLOCK_TEXT"), 2), text.text);
        dialog.OnButtonOK();
        Assert.False(dialog.gameObject.activeSelf);
        // The callback comes one second after the last dialog closes, not at once.
        Host.Run(1f);
        Assert.Equal(1, done);
        Restart();
        // After Restart, stages 1 and 2 must stay unlocked, which checks that the unlocks were
        // saved.
        Assert.Equal(new[] { false, true, true, false, false, false }, SaveData.Instance.rush.unlocked);
    }

    [Fact]
    public void EndingShowsOnceAtEighteenStars()
    {
        (SaveData.Instance.rush.stars, SaveData.Instance.rush.unlocked) = (new[] { 3, 3, 3, 3, 3, 3 }, new[] { true, true, true, true, true, true });
        var (checker, _, _) = Scenes.Unlock(() => { });
        var ending = checker.transform.GetChild(1).GetComponent<DialogManager>();
        // Six stages at three stars each make 18, so the ending dialog (child 1) opens at once.
        Assert.True(ending.gameObject.activeSelf);
        ending.OnButtonOK();
        Host.Run(1f);

        Restart();
        int done = 0;
        (checker, _, _) = Scenes.Unlock(() => done++);
        // On the second run the ending must stay hidden, and the callback must run at once, with
        // no time passed.
        Assert.False(checker.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, done);
    }

    [Fact]
    public void TooFewStarsShowNothingAndCallBackAtOnce()
    {
        SaveData.Instance.rush.defeated[0] = true;
        int done = 0;
        var (_, dialog, _) = Scenes.Unlock(() => done++);
        Assert.False(dialog.gameObject.activeSelf);
        // One beaten stage with no stars unlocks nothing, and the callback runs during the build.
        Assert.Equal(1, done);
    }

    [Fact]
    public void SoundTestPlaysOpAfterFourSecondsAndFadesItOut()
    {
        // The config is written before SoundExp exists, so the music volume of 0.5 is in place
        // when the track starts.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), "{\"bgmVolume\": 0.5}");
        Host.Make("SoundTest").AddComponent<SoundExp>();
        Host.Run(4f);
        // Through the first four seconds nothing is logged; the next step starts OP.
        Assert.Empty(Host.Lines);
        Host.Step();
        Assert.Equal("sound OP started, volume 0.5, looping", Host.Lines[^1]);
        Host.Run(3f);
        var bgm = AudioManager.Instance.GetComponent<AudioSource>();
        // Three seconds later the fade has reached volume 0 and the track has been stopped.
        Assert.Equal((0f, false, "sound OP stopped"), (bgm.volume, bgm.isPlaying, Host.Lines[^1]));
    }
}
