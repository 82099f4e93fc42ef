/*
 * On each enable, runs MenuBase's setup, then the subclass's ChangeUIColor, then recolors all
 * child transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ResultBase : MenuBase {
    protected abstract void ChangeUIColor();
    public abstract void OnButtonTweet();

    protected override void OnEnable()
    {
        base.OnEnable();
        ChangeUIColor();
        UIColorController.UpdateLayoutColor(GetComponentsInChildren<Transform>());
    }
}
