/// <summary>
/// Called with no arguments when the unlock check has finished.
/// </summary>
public delegate void UnlockCheckedCallback();
