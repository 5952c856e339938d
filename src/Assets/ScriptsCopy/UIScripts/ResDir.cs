/// <summary>
/// Resources 下的资源目录
/// </summary>
public static class ResDir
{
    public const string PREFAB = "Prefab";
    public const string SHADER = "Shader";
}
