//设置界面的模式：开始界面的设置面板 / 关卡中的暂停面板
public enum SettingMode
{
    startScene,
    playScene
}
