using System.Collections;
using UnityEngine;

public delegate void DialogManagerCallback(object sender, DialogManagerCallbackType type);

public enum DialogManagerCallbackType
{
    OK,
    CANCEL,
    OPENED,
    CLOSED,
}

/// <summary>
/// On a dialog's GameObject: its buttons call OnButtonOK / OnButtonCancel, and the registered
/// callbacks hear OK, CANCEL, OPENED (the frame after it shows) and CLOSED.
/// </summary>
public class DialogManager : MonoBehaviour
{
    // フィールド ---
    private DialogManagerCallback dialogCallback;

    protected virtual void OnEnable()
    {
        StartCoroutine(Opened());
    }

    // 表示の次のフレームで通知するので、表示直後に登録したコールバックにも届く
    private IEnumerator Opened()
    {
        yield return null;
        Send(DialogManagerCallbackType.OPENED);
    }

    /// <summary>
    /// An equal delegate is never added twice.
    /// </summary>
    public void RegisterDialogCallback(DialogManagerCallback callback)
    {
        if (dialogCallback == null || System.Array.IndexOf(dialogCallback.GetInvocationList(), callback) < 0)
        {
            dialogCallback += callback;
        }
    }

    public void OnButtonOK()
    {
        Send(DialogManagerCallbackType.OK);
    }

    public void OnButtonCancel()
    {
        Send(DialogManagerCallbackType.CANCEL);
    }

    public void OnDialogClose()
    {
        gameObject.SetActive(false);
        Send(DialogManagerCallbackType.CLOSED);
    }

    private void Send(DialogManagerCallbackType type)
    {
        if (dialogCallback != null)
        {
            dialogCallback(this, type);
        }
    }
}
