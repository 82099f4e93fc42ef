using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// What each screen's scene holds, built in code with its fields wired as the inspector would.
/// Every screen is built inactive and then shown, as a scene loads.
/// </summary>
public static class Scenes
{
    public static Text Label(string name, GameObject parent) => Host.Make(name, parent).AddComponent<Text>();

    /// <summary>The ad test screen: HP1Admob, the buttons, and the loading canvas with its DialogManager.</summary>
    public static (AdmobExample screen, GameObject canvas) AdTest()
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

    /// <summary>The licence dialog with one panel prefab (Name, Content) and the given licence texts.</summary>
    public static (GameObject dialog, DialogManager manager, RectTransform content) Licence(params string[] licenseJsons)
    {
        var panel = Host.Prefab("LicensePanel");
        Label("Name", panel);
        Label("Content", panel);
        var dialog = Host.Make("LicenseDialog", active: false);
        var scroll = Host.Make("Scroll", dialog).AddComponent<ScrollRect>();
        scroll.content = Host.Make("Content", scroll.gameObject).GetComponent<RectTransform>();
        var manager = dialog.AddComponent<Hp1HeroDialogManager>();
        dialog.AddComponent<LicenseManager>().Wire("scrollRect", scroll).Wire("licensePanelPrefab", panel)
            .Wire("licenseTexts", System.Array.ConvertAll(licenseJsons, json => new TextAsset(json)));
        dialog.SetActive(true);
        return (dialog, manager, scroll.content);
    }

    /// <summary>The profile dialog, its Texts in field order, beside an EventSystem.</summary>
    public static (GameObject dialog, DialogManager manager, EventSystem events) Profile()
    {
        var events = Host.Make("EventSystem").AddComponent<EventSystem>();
        var dialog = Host.Make("ProfileDialog", active: false);
        var manager = dialog.AddComponent<DialogManager>();
        var profile = dialog.AddComponent<ProfileManager>();
        foreach (var field in new[] { "playerNameText", "playTimeText", "totalRetryText", "totalTurnText", "totalDamageText", "versionText", "starText" })
            profile.Wire(field, Label(field, dialog));
        dialog.SetActive(true);
        Host.Step();
        return (dialog, manager, events);
    }

    /// <summary>The unlock check with its unlock dialog and ending dialog prefab; done is registered before it starts.</summary>
    public static (UnlockCheckManager checker, DialogManager dialog, Text text) Unlock(UnlockCheckedCallback done)
    {
        var root = Host.Make("UnlockCheck", active: false);
        var dialog = Host.Make("UnlockDialog", root, false);
        var text = Label("Message", dialog);
        var manager = dialog.AddComponent<DialogManager>();
        dialog.AddComponent<UnlockDialogItem>().Wire("stageText", text);
        var ending = Host.Prefab("EndingDialog");
        ending.SetActive(false);
        ending.AddComponent<DialogManager>();
        var checker = root.AddComponent<UnlockCheckManager>().Wire("unlockDialogObject", dialog).Wire("endingDialogObjectPrefab", ending);
        checker.RegisterUnlockCheckedCallback(done);
        root.SetActive(true);
        return (checker, manager, text);
    }

    /// <summary>The mirror spark test: a mirror 100 wide and 10 high at (0, 0) along x, and a prefab of two sparks.</summary>
    public static TestSc Mirror()
    {
        var prefab = Host.Prefab("Sparks");
        Host.Make("Spark1", prefab).AddComponent<ParticleSystem>();
        Host.Make("Spark2", prefab).AddComponent<ParticleSystem>();
        var root = Host.Make("MirrorTest", active: false);
        Host.Make("Mirror", root).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 10);
        var test = root.AddComponent<TestSc>().Wire("sortGrp", Host.Make("Sorting").AddComponent<SortingGroup>()).Wire("particlePrefab", prefab);
        test.pc = Host.Make("Marker");
        root.SetActive(true);
        return test;
    }

    /// <summary>The laser spark test: a laser 200 long and 10 wide from (0, 0) along x, two sparks, a straight curve.</summary>
    public static test3 Laser()
    {
        var root = Host.Make("LaserTest");
        var test = root.AddComponent<test3>();
        test.target = Host.Make("Laser", root);
        test.target.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 10);
        test.kizyun = Host.Make("Marker");
        test.particles = new[] { Host.Make("Spark1").AddComponent<ParticleSystem>(), Host.Make("Spark2").AddComponent<ParticleSystem>() };
        test.particleAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        return test;
    }

    /// <summary>A Text 300 by 20 with AdjustText.</summary>
    public static Text AdjustedText(bool adjustHeight)
    {
        var text = Host.Make("Text").AddComponent<Text>();
        text.rectTransform.sizeDelta = new Vector2(300, 20);
        text.gameObject.AddComponent<AdjustText>().adjustHeight = adjustHeight;
        return text;
    }

    /// <summary>The stage-clear screen in the given colour, with its result Text.</summary>
    public static (StageClearManager manager, Text result) StageClear(Color color, string result)
    {
        var screen = Host.Make("StageClear", active: false);
        var text = Label("Result", screen);
        text.text = result;
        var manager = screen.AddComponent<StageClearManager>().Wire("uiColor", color).Wire("resultText", text);
        screen.SetActive(true);
        return (manager, text);
    }
}
