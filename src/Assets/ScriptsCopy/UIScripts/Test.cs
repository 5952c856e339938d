/// <summary>
/// A MonoSingleton exposing one serialized IsTest flag.
/// </summary>
public class Test : MonoSingleton<Test>
{
    public bool IsTest;
}
