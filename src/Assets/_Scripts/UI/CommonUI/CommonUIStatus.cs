public enum CommonUIStatus
{
    Return,
    Collection,
    Setting = Collection // callers pass Setting for the top bar CommonUIManager.EnterStatus sets up under Collection
}
