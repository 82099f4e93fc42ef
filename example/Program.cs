// The host's part: builds in code what each screen's scene holds, steps frames and acts as a player.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static Text Label(string name, GameObject parent) => Host.Make(name, parent).AddComponent<Text>();

static void Screen(string title)
{
    Host.Reset();
    Console.WriteLine($"\n== {title}");
}

Screen("Ad test screen (scene Title)");
SceneManager.LoadScene("Title");
var adScene = Host.Make("AdTest", active: false);
var admob = Host.Make("Ads", adScene).AddComponent<HP1Admob>();
var canvas = Host.Make("AdLoadCanvas", adScene, false).AddComponent<Canvas>();
canvas.gameObject.AddComponent<DialogManager>();
var adTest = Host.Make("Buttons", adScene).AddComponent<AdmobExample>();
adTest.adLoadCanvas = canvas;
adScene.SetActive(true);
Host.Step();
adTest.OnButtonReward();
Host.Step();
Console.WriteLine($"press reward, then cancel while it loads: loading canvas shown {canvas.gameObject.activeSelf}");
adTest.OnButtonAdsCancel();
Host.Run(2f);
Console.WriteLine($"  loading canvas shown {canvas.gameObject.activeSelf}");
foreach (var (button, press) in new (string, Action)[] { ("reward", adTest.OnButtonReward), ("reward without callback", adTest.OnButtonReward2),
    ("interstitial", adTest.OnButtonInterstitial), ("interstitial without callback", adTest.OnButtonInterstitial2) })
{
    press();
    Console.WriteLine($"press {button}: loading canvas shown {canvas.gameObject.activeSelf}");
    Host.Run(1.5f);
    Console.WriteLine($"  loading canvas shown {canvas.gameObject.activeSelf}");
    Host.Run(6f);
    Console.WriteLine($"  isRewarded {Host.Read(adTest, "isRewarded")}");
}

Screen("Banner");
var ads = Host.Make("Ads").AddComponent<HP1Admob>();
var clear = Host.Make("StageClear", active: false).AddComponent<StageClearManager>();
var hero = Host.Make("HeroDialog", active: false).AddComponent<Hp1HeroDialogManager>();
foreach (var scene in new[] { "Logo", "Title", "Battle" })
{
    SceneManager.LoadScene(scene);
    Host.Run(1.5f);
    Console.WriteLine($"scene {scene}: banner shown {ads.IsBannerShow()}");
}
clear.gameObject.SetActive(true);
Host.Step();
Console.WriteLine($"Battle, stage cleared: banner shown {ads.IsBannerShow()}");
clear.gameObject.SetActive(false);
hero.gameObject.SetActive(true);
Host.Step();
Console.WriteLine($"Battle, hero dialog: banner shown {ads.IsBannerShow()}");
ads.isBoolUseAds = false;
hero.gameObject.SetActive(false);
Host.Step();
Console.WriteLine($"Battle, ads off: banner shown {ads.IsBannerShow()}");

Screen("Licence dialog");
var panel = Host.Prefab("LicensePanel");
Label("Name", panel);
Label("Content", panel);
var licenseDialog = Host.Make("LicenseDialog", active: false);
var scroll = Host.Make("Scroll", licenseDialog).AddComponent<ScrollRect>();
scroll.content = Host.Make("Content", scroll.gameObject).GetComponent<RectTransform>();
var licenseManager = licenseDialog.AddComponent<Hp1HeroDialogManager>();
licenseDialog.AddComponent<LicenseManager>().Wire("scrollRect", scroll).Wire("licensePanelPrefab", panel).Wire("licenseTexts", new[] {
    new TextAsset("{\"title\": \"Engine\", \"content\": \"MIT License\"}"),
    new TextAsset("{\"title\": \"Font\", \"content\": \"SIL Open Font\nLicense 1.1\"}") });
licenseDialog.SetActive(true);
Host.Step();
foreach (var shown in scroll.content.GetComponentsInChildren<Text>()) Console.WriteLine($"{shown.gameObject.name}: {shown.text}");
Console.WriteLine("press OK");
licenseManager.OnButtonOK();
Console.WriteLine($"dialog shown {licenseDialog.activeSelf}");

Screen("Profile dialog");
Application.systemLanguage = SystemLanguage.Japanese;
SystemConfig.LoadConfig();
var save = SaveData.Instance.main;
(save.playerName, save.totalRetry, save.totalTurn, save.totalDamage, save.playTime) = ("Hero", 3, 120, 4500, 3725f);
SaveData.Instance.rush.stars[0] = 3;
Host.Make("EventSystem").AddComponent<EventSystem>();
var profile = Host.Make("ProfileDialog", active: false);
var profileDialog = profile.AddComponent<DialogManager>();
var profileManager = profile.AddComponent<ProfileManager>();
foreach (var field in new[] { "playerNameText", "playTimeText", "totalRetryText", "totalTurnText", "totalDamageText", "versionText", "starText" })
    profileManager.Wire(field, Label(field, profile));
profile.SetActive(true);
Host.Step();
foreach (var shown in profile.GetComponentsInChildren<Text>()) Console.WriteLine($"{shown.gameObject.name}: {shown.text}");
Console.WriteLine("press OK (language Japanese)");
profileDialog.OnButtonOK();
Console.WriteLine("press Escape");
Host.PressKey(KeyCode.Escape);
Host.Step();
Console.WriteLine($"dialog shown {profile.activeSelf}");

Screen("Unlock check");
var rush = SaveData.Instance.rush;
rush.defeated[0] = rush.defeated[1] = true;
rush.stars[0] = rush.stars[1] = 3;
var unlock = Host.Make("UnlockCheck", active: false);
var unlockDialog = Host.Make("UnlockDialog", unlock, false);
var unlockText = Label("Message", unlockDialog);
var unlockDialogManager = unlockDialog.AddComponent<DialogManager>();
unlockDialog.AddComponent<UnlockDialogItem>().Wire("stageText", unlockText);
var ending = Host.Prefab("EndingDialog");
ending.SetActive(false);
ending.AddComponent<DialogManager>();
var checker = unlock.AddComponent<UnlockCheckManager>().Wire("unlockDialogObject", unlockDialog).Wire("endingDialogObjectPrefab", ending);
checker.RegisterUnlockCheckedCallback(() => Console.WriteLine("unlock check done"));
unlock.SetActive(true);
Host.Step();
while (unlockDialog.activeSelf)
{
    Console.WriteLine($"unlock dialog: {unlockText.text}; press OK");
    unlockDialogManager.OnButtonOK();
    Host.Run(0.5f);
}

Screen("Sound test");
Host.Make("SoundTest").AddComponent<SoundExp>();
for (int second = 1; second <= 8; second++)
{
    Host.Run(1f);
    var bgm = AudioManager.Instance.GetComponent<AudioSource>();
    Console.WriteLine($"{second} s: {(second > 4 ? $"BGM {bgm.clip.name}, playing {bgm.isPlaying}, volume {bgm.volume:0.00}" : "silence")}");
}

Screen("Mirror spark test");
var sparkPrefab = Host.Prefab("Sparks");
Host.Make("Spark1", sparkPrefab).AddComponent<ParticleSystem>();
Host.Make("Spark2", sparkPrefab).AddComponent<ParticleSystem>();
var mirrorTest = Host.Make("MirrorTest", active: false);
Host.Make("Mirror", mirrorTest).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 10);
var pc = Host.Make("Marker");
var mirror = mirrorTest.AddComponent<TestSc>().Wire("sortGrp", Host.Make("Sorting").AddComponent<SortingGroup>()).Wire("particlePrefab", sparkPrefab);
mirror.pc = pc;
mirrorTest.SetActive(true);
foreach (var at in new[] { new Vector3(50, 12), new Vector3(130, 2), new Vector3(50, 30) })
{
    Host.Pointer(at, true);
    Host.Step();
    var spark = mirror.particles[0];
    Console.WriteLine($"pointer held at {at}: marker {pc.transform.position}, sparks {(spark.isPlaying ? $"at {spark.transform.position}, turned {spark.transform.eulerAngles.z:0.#}°" : "off")}");
}

Screen("Laser spark test");
var laserTest = Host.Make("LaserTest");
var laser = Host.Make("Laser", laserTest).GetComponent<RectTransform>();
laser.sizeDelta = new Vector2(200, 10);
var spark3 = laserTest.AddComponent<test3>();
(spark3.target, spark3.kizyun) = (laser.gameObject, Host.Make("Marker"));
spark3.particles = new[] { Host.Make("Spark1").AddComponent<ParticleSystem>(), Host.Make("Spark2").AddComponent<ParticleSystem>() };
spark3.particleAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
foreach (var at in new[] { new Vector3(100, 20), new Vector3(100, 20), new Vector3(100, 60) })
{
    Host.Pointer(at, true);
    Host.Step();
    var spark = spark3.particles[0];
    Console.WriteLine($"pointer held at {at}: sparks {(spark.isPlaying ? $"at {spark.transform.position}, arc {spark.shape.arc:0.#}°, rate {spark.emission.rateOverTime:0.#}, colour {spark.main.startColor}" : "off")}");
}

Screen("Text height");
var text = Host.Make("Text").AddComponent<Text>();
text.rectTransform.sizeDelta = new Vector2(300, 20);
text.gameObject.AddComponent<AdjustText>().adjustHeight = true;
foreach (var content in new[] { "one line", "three\nlines\nnow" })
{
    text.text = content;
    Host.Step();
    Console.WriteLine($"text of {content.Split('\n').Length} line(s): size {text.rectTransform.sizeDelta}");
}

Screen("Stage-clear screen");
var stageClear = Host.Make("StageClear", active: false);
var result = Label("Result", stageClear);
result.text = "Stage 3 cleared in 12 turns!";
var stageClearManager = stageClear.AddComponent<StageClearManager>().Wire("uiColor", new Color(1, 0.8f, 0)).Wire("resultText", result);
stageClear.SetActive(true);
Console.WriteLine($"enabled: result text colour {result.color}");
Console.WriteLine("press Tweet");
stageClearManager.OnButtonTweet();
