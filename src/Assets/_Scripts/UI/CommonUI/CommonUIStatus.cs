/// <summary>
/// Three statuses; ReturnButton passes Setting to CommonUIManager.EnterStatus.
/// </summary>
public enum CommonUIStatus
{
    Return,
    Collection,
    Setting
}
