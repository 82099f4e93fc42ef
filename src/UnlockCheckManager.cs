/*
 * On each enable, decides whether to show an unlock dialog or a one-time ending dialog. The choice
 * rests on defeat and unlock flags in SaveData and on the total star count. If neither dialog
 * opens, the registered callback runs at once. If one opens, its CLOSED event waits for
 * unlockDialogObject to deactivate and checks again, so several unlocks appear one after another.
 * Only when a recheck opens nothing does the code save, wait 0.25 real seconds and run the
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnlockCheckManager : MonoBehaviour
{
    // フィールド ---
    private const bool V = false;
    private const bool D = false;
    /// <summary>
    /// Created in Awake as a child of this object when endingDialogObjectPrefab is assigned.
    /// </summary>
    private GameObject endingDialogObject;
    [SerializeField] private GameObject unlockDialogObject;
    [SerializeField] private GameObject endingDialogObjectPrefab;
    /// <summary>
    /// Multicast delegate built by RegisterUnlockCheckedCallback; it stays null until something
    /// registers.
    /// </summary>
    private UnlockCheckedCallback onUnlockCheckedCallback;
    private void Awake()
    {
        if(endingDialogObjectPrefab != null)
        {
            endingDialogObject = Instantiate(endingDialogObjectPrefab, transform, false);
        }
    }

    private void OnEnable()
    {
        // OnEnable runs after Awake, so the ending dialog instance already exists before this
        // first check.
        bool isShow = CheckUnlock();
        if(!isShow && onUnlockCheckedCallback != null)
        {
            onUnlockCheckedCallback();
        }
    }

    private void DialogCallback(object sender, DialogManagerCallbackType type)
    {
        switch (type)
        {
            case DialogManagerCallbackType.OK:
                ((DialogManager)sender).OnDialogClose();
                break;
            case DialogManagerCallbackType.OPENED:
                AudioManager.Instance.OnPlaySE("unlock");
                break;
            case DialogManagerCallbackType.CLOSED:
                StartCoroutine(ReCheckUnlock());
                break;
        }
    }

    private IEnumerator Callback()
    {
        // セーブ
        SaveData.Instance.Save();
        // Unscaled wait, so it still elapses when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.25f);
        if (onUnlockCheckedCallback != null)
        {
            onUnlockCheckedCallback();
        }
    }

    // 再度Unlockできるかどうか確認
    private IEnumerator ReCheckUnlock()
    {
        // ダイアログが閉じるまで待機
        yield return new WaitUntil(() => !unlockDialogObject.activeSelf);

        // Unlockチェック
        var isShow = CheckUnlock();

        // ダイアログ表示しない場合はコールバック呼び出して終了
        if (!isShow)
        {
            yield return Callback();
        }
    }

    private bool CheckUnlock()
    {
        // ボスフラグを確認してダイアログを起動
        var result = false;
        {
            var cleared = false;
            var unlocked = false;
            // Index i unlocks once index i-1 is defeated: i runs from 1 to 5 and checks defeats 0
            // to 4. The first cleared, still-locked index with enough stars opens the dialog. That
            // index is marked unlocked at once, so the next check moves past it.
            for (var i = 1; i < 6; i++)
            {
                cleared = SaveData.Instance.rush.IsDefeated(i - 1);
                if (!cleared)
                {
                    continue;
                }
                unlocked = SaveData.Instance.rush.IsUnlocked(i);
                if (!unlocked)
                {
                    // まだunlock条件を満たしていない
                    if (StarCalc.GetAllStarNum() < StarCalc.GetNeedStar(i))
                    {
                        continue;
                    }
                    unlockDialogObject.SetActive(true);
                    unlockDialogObject.GetComponent<DialogManager>().RegisterDialogCallback(new DialogManagerCallback(DialogCallback));
                    UnlockDialogItem item = unlockDialogObject.GetComponent<UnlockDialogItem>();
                    item.Init(i);
                    SaveData.Instance.rush.SetUnlocked(i, true);

                    result = true;
                    break;
                }
            }
        }

        // 全学年クリアしたらエンディングダイアログ
        if(!result && StarCalc.GetAllStarNum() == 18)
        {
            bool shown = SaveData.Instance.main.GetBoolean("is_show_ending_dialog", false);
            if (!shown)
            {
                SaveData.Instance.main.SetBoolean("is_show_ending_dialog", true);
                endingDialogObject.SetActive(true);
                endingDialogObject.GetComponent<DialogManager>().RegisterDialogCallback(new DialogManagerCallback(DialogCallback));
                result = true;
            }
        }
        return result;
    }
    public void RegisterUnlockCheckedCallback(UnlockCheckedCallback action)
    {
        if (onUnlockCheckedCallback == null)
        {
            onUnlockCheckedCallback += action;
        }
        else
        {
            bool alreadyExist = false;
            // Delegate equality compares target and method, so registering the same method of the
            // same object twice is ignored.
            foreach (UnlockCheckedCallback act in onUnlockCheckedCallback.GetInvocationList())
            {
                if (act.Equals(action))
                {
                    alreadyExist = true;
                    break;
                }
            }
            if (!alreadyExist)
            {
                onUnlockCheckedCallback += action;
            }
        }
    }

    public void UnRegisterUnlockCheckedCallback(UnlockCheckedCallback action)
    {
        if (onUnlockCheckedCallback == null)
        {
            return;
        }
        else
        {
            foreach (UnlockCheckedCallback act in onUnlockCheckedCallback.GetInvocationList())
            {
                if (act.Equals(action))
                {
                    onUnlockCheckedCallback -= action;
                    break;
                }
            }
        }
    }
}
