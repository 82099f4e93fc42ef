using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage-clear result screen.
/// </summary>
public class StageClearManager : ResultBase
{
    // フィールド ---
    [SerializeField] private Color uiColor = Color.white;
    [SerializeField] private Text resultText;
    private static bool isActive = false;

    public static bool IsActive()
    {
        return isActive;
    }

    protected override void OnEnable()
    {
        // Set before base.OnEnable so what it runs already sees the screen as active; static, so
        // shared by all instances.
        isActive = true;
        base.OnEnable();
    }

    private void OnDisable()
    {
        isActive = false;
    }

    protected override void ChangeUIColor()
    {
        UIColorController.layoutColor = uiColor;
    }

    public override void OnButtonTweet()
    {
        // TWEET_URL needs a {0} for the escaped text.
        Application.OpenURL(string.Format(BaseParam.Instance.GetString("TWEET_URL"), System.Uri.EscapeDataString(resultText.text)));
    }
}
