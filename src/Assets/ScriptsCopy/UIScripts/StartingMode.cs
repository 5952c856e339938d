/// <summary>
/// Only one mode, Current, which is also the default value.
/// </summary>
public enum StartingMode
{
    Current
}
