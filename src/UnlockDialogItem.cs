using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unlock dialog's content.
/// </summary>
public class UnlockDialogItem : MonoBehaviour
{
    [SerializeField] private Text stageText;

    public void Init(int stage)
    {
        stageText.text = string.Format(BaseParam.Instance.GetString("UNLOCK_TEXT"), stage);
    }
}
