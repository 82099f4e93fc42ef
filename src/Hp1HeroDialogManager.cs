/// <summary>
/// The hero dialogs: the banner shows in battle while any of them is shown.
/// </summary>
public class Hp1HeroDialogManager : DialogManager
{
    private static int showCount = 0;

    public static bool IsShowDialog()
    {
        return showCount > 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        showCount++;
    }

    private void OnDisable()
    {
        showCount--;
    }
}
