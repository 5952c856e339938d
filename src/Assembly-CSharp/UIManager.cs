//全局暂停状态，暂停/设置界面打开时为true
public class UIManager : MonoSingleton<UIManager>
{
    /// <summary>
    /// A plain public field with no logic; any script holding the singleton can change it.
    /// </summary>
    public bool Paused;
}
