using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paints the layout's Text in the layout colour that the current screen sets.
/// </summary>
public class UIColorController
{
    public static Color layoutColor = Color.white;

    public static void UpdateLayoutColor(Transform[] transforms)
    {
        foreach (Transform t in transforms)
        {
            Text text = t.GetComponent<Text>();
            if (text != null)
            {
                text.color = layoutColor;
            }
        }
    }
}
