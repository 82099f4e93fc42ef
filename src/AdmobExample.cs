/*
 * Runs a test screen that shows a rewarded video or an interstitial ad through AdmobManager when
 * buttons are pressed. A loading canvas covers the screen until the ad reports that it has begun.
 * Each button first shows adLoadCanvas and then starts a coroutine. That coroutine is either
 * AdmobManager's own show coroutine or a local wrapper that yields to it. Its handle is kept in
 * coroutine so the cancel button can stop it. Every callback hides the canvas on Begin, and the
 * full reward callback also records a Rewarded code in isRewarded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmobExample : MonoBehaviour {
    // フィールド ----

    public Canvas adLoadCanvas;
    /// <summary>
    /// Cleared at the start of each rewarded request and set true only by RewardCallback on the
    /// Rewarded code.
    /// </summary>
    private bool isRewarded = false;
    /// <summary>
    /// Handle of the latest ad coroutine; each button press overwrites it, and OnButtonAdsCancel
    /// stops the one it holds.
    /// </summary>
    private Coroutine coroutine;

    // メソッド(Unityイベント) ----

    // Use this for initialization
    void Start()
    {
        SystemConfig.LoadConfig();
        AudioManager.Instance.OnPlayBGM("title_clear", 1f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    // メソッド(イベントメソッド) ----

    // 動画
    public void OnButtonReward()
    {
        isRewarded = false;
        adLoadCanvas.gameObject.SetActive(true);
        // AdmobManager's coroutine is started on this component, so the handle stored here can be
        // used to stop it.
        coroutine = StartCoroutine(AdmobManager.Instance.ShowReward(new AdsRewardCallback(RewardCallback)));
    }

    // 動画(登録するメソッドがない方)
    public void OnButtonReward2()
    {
        isRewarded = false;
        adLoadCanvas.gameObject.SetActive(true);
        // Same flow as OnButtonReward, but through the StartReward wrapper, whose callback reacts
        // only to Begin.
        coroutine = StartCoroutine(StartReward());
    }

    // インタースティシャル
    public void OnButtonInterstitial()
    {
        adLoadCanvas.gameObject.SetActive(true);
        coroutine = StartCoroutine(AdmobManager.Instance.ShowInterstitial(new AdsInterstitialCallback(InterstitialCallback), true));
    }

    // インタースティシャル(登録するメソッドがない方)
    public void OnButtonInterstitial2()
    {
        adLoadCanvas.gameObject.SetActive(true);
        coroutine = StartCoroutine(StartInterstitial());
    }


    // AdsLoadCanvas内のボタンが押された
    public void OnButtonAdsCancel()
    {
        // The dialog is closed through the canvas's DialogManager instead of by deactivating the
        // object directly.
        StopCoroutine(coroutine);
        adLoadCanvas.GetComponent<DialogManager>().OnDialogClose();
    }

    // メソッド(コルーチン) ------

    // 動画(メソッドが登録できない方)
    IEnumerator StartReward()
    {
        var ite = AdmobManager.Instance.ShowReward(new AdsRewardCallback(RewardCallbackBeginOnly));
        // Unity resumes this wrapper only after the yielded enumerator has finished, so the
        // wrapper lasts as long as the ad sequence.
        yield return ite;
    }

    // インタースティシャル(メソッドが登録できない方)
    IEnumerator StartInterstitial()
    {
        var ite = AdmobManager.Instance.ShowInterstitial(new AdsInterstitialCallback(InterstitialCallbackBeginOnly), true);
        yield return ite;
    }

    // メソッド(その他) ----

    // 動画(メソッドが登録できない方)
    void RewardCallbackBeginOnly(object sender, BaseAds.RewardResponseCode responseCode)
    {
        switch (responseCode)
        {
            case BaseAds.RewardResponseCode.Begin:
                adLoadCanvas.gameObject.SetActive(false);
                break;
        }
    }

    // 動画(メソッドが登録できる方)
    void RewardCallback(object sender, BaseAds.RewardResponseCode responseCode)
    {
        switch (responseCode)
        {
            case BaseAds.RewardResponseCode.Begin:
                adLoadCanvas.gameObject.SetActive(false);
                break;
            case BaseAds.RewardResponseCode.Closed:
                break;
            case BaseAds.RewardResponseCode.Rewarded:
                // Closed does nothing here, so a Rewarded code received before the close keeps
                // isRewarded true.
                isRewarded = true;
                break;
        }
    }

    // インタースティシャル(メソッドが登録できない方)
    void InterstitialCallbackBeginOnly(object sender, BaseAds.InterstitialResponseCode responseCode)
    {
        switch (responseCode)
        {
            case BaseAds.InterstitialResponseCode.Begin:
                adLoadCanvas.gameObject.SetActive(false);
                break;
        }
    }

    // インタースティシャル(メソッドが登録できる方)
    void InterstitialCallback(object sender, BaseAds.InterstitialResponseCode responseCode)
    {
        switch (responseCode)
        {
            case BaseAds.InterstitialResponseCode.Begin:
                adLoadCanvas.gameObject.SetActive(false);
                break;
            case BaseAds.InterstitialResponseCode.Closed:
                break;
        }
    }
}
