using UnityEngine;

/// <summary>
/// Base of the menu screens.
/// </summary>
public class MenuBase : MonoBehaviour
{
    protected virtual void OnEnable()
    {
    }
}
