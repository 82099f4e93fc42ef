/*
 * Fills a profile dialog from SaveData each time it is enabled and rewrites the play-time label
 * every frame. It also routes dialog input. OK opens a privacy policy URL chosen by the configured
 * language. CANCEL or the Escape key closes the dialog. The Escape check only runs while the
 * EventSystem found in Awake is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileManager : MonoBehaviour
{
    // フィールド ---
    [SerializeField] private Text playerNameText;
    [SerializeField] private Text playTimeText;
    [SerializeField] private Text totalRetryText;
    [SerializeField] private Text totalTurnText;
    [SerializeField] private Text totalDamageText;
    [SerializeField] private Text versionText;
    [SerializeField] private Text starText;
    private float playTime;
    /// <summary>
    /// Found once in Awake and read in Update, so Escape is ignored while UI input is switched off.
    /// </summary>
    private UnityEngine.EventSystems.EventSystem eventSystem;
    // メソッド(イベントメソッド) -
    void Awake()
    {
        GetComponent<DialogManager>().RegisterDialogCallback(new DialogManagerCallback(this.OnDialogButton));
        eventSystem = GameObject.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
    }

    private void OnDialogButton(object sender, DialogManagerCallbackType type)
    {
        switch (type)
        {
            case DialogManagerCallbackType.OK:
                string url;
                switch (SystemConfig.GetLanguage())
                {
                    case MyTextLanguage.Japanese:
                        url = BaseParam.Instance.GetString("PRIVACY_POLICY_URL_JP");
                        break;
                    case MyTextLanguage.SimplifiedChinese:
                        url = BaseParam.Instance.GetString("PRIVACY_POLICY_URL_SC");
                        break;
                    case MyTextLanguage.TraditionalChinese:
                        url = BaseParam.Instance.GetString("PRIVACY_POLICY_URL_TC");
                        break;
                    // Any language other than the three listed falls back to the EN key.
                    default:
                    url = BaseParam.Instance.GetString("PRIVACY_POLICY_URL_EN");
                        break;
                }
                Application.OpenURL(url);
                break;
            case DialogManagerCallbackType.CANCEL:
                GetComponent<DialogManager>().OnDialogClose();
                break;
        }
    }

    void OnEnable()
    {
        playerNameText.text = SaveData.Instance.main.GetPlayerName();
        totalRetryText.text = SaveData.Instance.main.totalRetry.ToString();
        totalTurnText.text = SaveData.Instance.main.totalTurn.ToString();
        totalDamageText.text = SaveData.Instance.main.totalDamage.ToString();
        // Only starText is null-checked; the other Text fields must be assigned.
        if (starText != null)
        {
            starText.text = StarCalc.GetAllStarNum().ToString();
        }

        versionText.text = Application.version;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && eventSystem.enabled)
        {
            AudioManager.Instance.OnPlaySE("OK_Button");
            DialogManager manager = GetComponent<DialogManager>();
            manager.OnDialogClose();
        }

        // Read every frame rather than in OnEnable, so a change in the stored play time shows
        // without reopening the dialog.
        playTime = SaveData.Instance.main.GetPlayTime();
        // Splits seconds into hours, minutes and seconds: for 3725.7, hours = 1, 3725.7 % 3600 =
        // 125.7 gives minutes 2, and 3725.7 % 60 = 5.7 gives seconds 5.
        int hours = (int)Mathf.Floor(playTime / 3600);
        int minutes = (int)Mathf.Floor(playTime % 3600 / 60);
        int seconds = (int)Mathf.Floor(playTime % 60.0f);

        string colonDelimiter = ":";
        // Hours show only when nonzero and are not padded, so 3725.7 s reads 1:02:05 while 125 s
        // reads 02:05.
        if (hours > 0)
        {
            playTimeText.text = $"{hours}" + colonDelimiter + $"{minutes:00}" + colonDelimiter + $"{seconds:00}";
        }
        else
        {
            playTimeText.text = $"{minutes:00}" + colonDelimiter + $"{seconds:00}";
        }
    }
}
