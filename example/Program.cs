// The host's part: builds each screen as its scene would (Scenes), steps frames and acts as a player,
// printing what the screen shows; the device log is printed as it comes.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Show prints every Text in the tree, the root's own included.
static void Screen(string title)
{
    Host.Reset();
    Console.WriteLine($"\n== {title}");
}

static void Show(GameObject screen)
{
    foreach (var text in screen.GetComponentsInChildren<Text>()) Console.WriteLine($"{text.gameObject.name}: {text.text}");
}

Screen("Ad test screen");
var (adTest, canvas) = Scenes.AdTest();
adTest.OnButtonReward();
// One frame passes, so the loading canvas can show before cancel is pressed.
Host.Step();
Console.WriteLine($"press reward, then cancel while it loads: loading canvas shown {canvas.activeSelf}");
adTest.OnButtonAdsCancel();
Host.Run(2f);
foreach (var button in new[] { "OnButtonReward", "OnButtonReward2", "OnButtonInterstitial", "OnButtonInterstitial2" })
{
    Console.WriteLine($"loading canvas shown {canvas.activeSelf}; press {button}");
    // Called by name, so each string must match a public method of AdmobExample.
    typeof(AdmobExample).GetMethod(button).Invoke(adTest, null);
    Host.Run(6.5f);
    Console.WriteLine($"isRewarded {Host.Read(adTest, "isRewarded")}");
}

Screen("Banner");
var ads = Host.Make("Ads").AddComponent<HP1Admob>();
var stageClear = Host.Make("StageClear", active: false);
stageClear.AddComponent<StageClearManager>();
var hero = Host.Make("HeroDialog", active: false);
hero.AddComponent<Hp1HeroDialogManager>();
foreach (var scene in new[] { "Logo", "Title", "Battle" })
{
    SceneManager.LoadScene(scene);
    Host.Run(1.5f);
    Console.WriteLine($"scene {scene}: banner shown {ads.IsBannerShow()}");
}
// shown names the one dialog left open; null closes both.
foreach (var (state, shown, useAds) in new[] { ("stage cleared", stageClear, true), ("hero dialog", hero, true), ("both closed, ads off", null, false) })
{
    stageClear.SetActive(shown == stageClear);
    hero.SetActive(shown == hero);
    ads.isBoolUseAds = useAds;
    // A frame passes so the new state can take effect before the banner is read.
    Host.Step();
    Console.WriteLine($"Battle, {state}: banner shown {ads.IsBannerShow()}");
}

Screen("Licence dialog");
var (licence, licenceDialog, _) = Scenes.Licence("{\"title\": \"Engine\", \"content\": \"MIT License\"}", "{\"title\": \"Font\", \"content\": \"SIL Open Font\nLicense 1.1\"}");
Show(licence);
Console.WriteLine("press OK");
licenceDialog.OnButtonOK();
Console.WriteLine($"dialog shown {licence.activeSelf}");

Screen("Profile dialog");
// Set before LoadConfig, as the default language follows the system's only when no settings file
// exists.
Application.systemLanguage = SystemLanguage.Japanese;
SystemConfig.LoadConfig();
var save = SaveData.Instance;
(save.main.playerName, save.main.totalRetry, save.main.totalTurn, save.main.totalDamage, save.main.playTime, save.rush.stars[0]) = ("Hero", 3, 120, 4500, 3725f, 3);
var (profile, profileDialog, _) = Scenes.Profile();
Show(profile);
Console.WriteLine("press OK (language Japanese)");
profileDialog.OnButtonOK();
Console.WriteLine("press Escape");
Host.PressKey(KeyCode.Escape);
Host.Step();
Console.WriteLine($"dialog shown {profile.activeSelf}");

Screen("Unlock check");
(save = SaveData.Instance).rush.defeated[0] = save.rush.defeated[1] = true;
save.rush.stars[0] = save.rush.stars[1] = 3;
var (_, unlockDialog, unlockText) = Scenes.Unlock(() => Console.WriteLine("unlock check done"));
Host.Step();
// Loops while the dialog is still open after OK, so every message it shows is printed.
while (unlockDialog.gameObject.activeSelf)
{
    Console.WriteLine($"unlock dialog: {unlockText.text}; press OK");
    unlockDialog.OnButtonOK();
    Host.Run(0.5f);
}

Screen("Sound test");
Host.Make("SoundTest").AddComponent<SoundExp>();
for (int second = 1; second <= 8; second++)
{
    Host.Run(1f);
    // GetComponent finds the first AudioSource, the BGM one, as Awake adds it before the SE one.
    var bgm = AudioManager.Instance.GetComponent<AudioSource>();
    Console.WriteLine($"{second} s: {(bgm.clip == null ? "silence" : $"BGM {bgm.clip.name}, playing {bgm.isPlaying}, volume {bgm.volume:0.00}")}");
}

Screen("Mirror spark test (mirror from (0, 0) to (100, 0), 10 high)");
var mirror = Scenes.Mirror();
foreach (var at in new[] { new Vector3(50, 12), new Vector3(130, 2), new Vector3(50, 30) })
{
    Host.Pointer(at, true);
    Host.Step();
    var spark = mirror.particles[0];
    Console.WriteLine($"pointer held at {at}: marker {mirror.pc.transform.position}, sparks {(spark.isPlaying ? $"at {spark.transform.position}, turned {spark.transform.eulerAngles.z:0.#}°" : "off")}");
}

Screen("Laser spark test (laser from (0, 0) to (200, 0), 10 wide)");
var laser = Scenes.Laser();
// The same point is held twice to show what a second frame there gives.
foreach (var at in new[] { new Vector3(100, 20), new Vector3(100, 20), new Vector3(100, 60) })
{
    Host.Pointer(at, true);
    Host.Step();
    var spark = laser.particles[0];
    Console.WriteLine($"pointer held at {at}: sparks {(spark.isPlaying ? $"at {spark.transform.position}, arc {spark.shape.arc:0.#}°, rate {spark.emission.rateOverTime:0.#}, colour {spark.main.startColor}" : "off")}");
}

Screen("Text height");
var text = Scenes.AdjustedText(true);
foreach (var content in new[] { "one line", "three\nlines\nnow" })
{
    text.text = content;
    Host.Step();
    // Lines are counted by '\n': "three\nlines\nnow" gives 3.
    Console.WriteLine($"text of {content.Split('\n').Length} line(s): size {text.rectTransform.sizeDelta}");
}

Screen("Stage-clear screen");
var (clear, result) = Scenes.StageClear(new Color(1, 0.8f, 0), "Stage 3 cleared in 12 turns!");
Console.WriteLine($"shown: result text colour {result.color}");
Console.WriteLine("press Tweet");
clear.OnButtonTweet();
