/*
 * Each frame, shows or hides the banner depending on the active scene and on-screen state, then
 * runs the base AdmobManager update. Nothing happens when ads are disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HP1Admob : AdmobManager
{
    // Update is called once per frame
    protected override void Update()
    {
        if (!isBoolUseAds)
            return;

        if (IsDoShowBanner())
        {
            if (!IsBannerShow())
            {
                ShowBanner();
            }
        }
        else
        {
            if (IsBannerShow())
            {
                HideBanner();
            }
        }

        base.Update();
    }

    /// <summary>
    /// バナー広告を表示すべき
    /// </summary>
    /// <returns></returns>
    private bool IsDoShowBanner()
    {
        if (SceneManager.GetActiveScene().name == "Logo")
        {
            return false;
        }

        // In the Battle scene, the banner appears only while the stage clear state or the hero
        // dialog is active. On the Logo scene it never appears.
        if (SceneManager.GetActiveScene().name == "Battle" && !StageClearManager.IsActive() && !Hp1HeroDialogManager.IsShowDialog())
        {
            return false;
        }

        return true;
    }

}
