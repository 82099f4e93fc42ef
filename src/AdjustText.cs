/*
 * Keeps a UI Text's rect height equal to its preferred height when adjustHeight is set. Start
 * caches the Text, and Update resizes only when the preferred height changes.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 自動で文字数に合わせてサイズをリサイズ
/// </summary>
[DefaultExecutionOrder(-100)]
public class AdjustText : MonoBehaviour
{
    public bool adjustHeight;

    public bool adjustWeight;

    Text text;
    /// <summary>
    /// Last height applied. Comparing against it skips rewriting sizeDelta on frames where nothing
    /// changed.
    /// </summary>
    float preferredHeight;

    // Start is called before the first frame update
    void Start()
    {
        this.text = this.GetComponent<Text>();
    }

    void Update()
    {
        if(adjustHeight)
        {
            if (text.preferredHeight != preferredHeight)
            {
                text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, text.preferredHeight);
                this.preferredHeight = text.preferredHeight;
            }
        }
    }
}
