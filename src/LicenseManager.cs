/*
 * Builds a scrolling license list on Awake. Each TextAsset is flattened to one line, parsed as
 * JSON into LicenseJson, and shown in a new panel instance under the ScrollRect's content. Awake
 * then registers a callback, so that OK or CANCEL plays a sound and closes the dialog that sent
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable with public fields, so JsonUtility can fill title and content from the matching
/// JSON keys.
/// </summary>
[System.Serializable]
public class LicenseJson
{
    public string title;
    public string content;
}

public class LicenseManager : MonoBehaviour
{
    // フィールド ---
    [SerializeField] private bool V;
    [SerializeField] private TextAsset[] licenseTexts;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private GameObject licensePanelPrefab;

    // メソッド(イベントメソッド) -

    void Awake()
    {
        for (int textLength = licenseTexts.Length, i = 0; textLength > i; ++i)
        {
            var str = licenseTexts[i].ToString();
            // Raw line breaks are stripped from the whole text, including inside string values, so
            // a break meant to show in a license must be written as a JSON escape.
            str = str.Replace("\r", string.Empty);
            str = str.Replace("\n", string.Empty);
            LicenseJson json = JsonUtility.FromJson<LicenseJson>(str);

            // The prefab needs children named Name and Content, each carrying a Text, for the Find
            // and GetComponent chain below.
            var licensePanel = Instantiate(licensePanelPrefab, scrollRect.content.transform);
            licensePanel.transform.Find("Name").GetComponent<Text>().text = json.title;
            licensePanel.transform.Find("Content").GetComponent<Text>().text = json.content;
        }
        Hp1HeroDialogManager manager = GetComponent<Hp1HeroDialogManager>();
        manager.RegisterDialogCallback(new DialogManagerCallback(this.OnButtonCallback));
    }

    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // メソッド(プライベート) -
    private void OnButtonCallback(object sender, DialogManagerCallbackType type)
    {
        switch (type)
        {
            case DialogManagerCallbackType.OK:
            case DialogManagerCallbackType.CANCEL:
                AudioManager.Instance.OnPlaySE("OK_Button");
                ((DialogManager)sender).OnDialogClose();
                break;
        }
    }
}
