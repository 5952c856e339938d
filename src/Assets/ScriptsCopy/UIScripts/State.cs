/// <summary>
/// Solve state of a level, with none as the default value.
/// </summary>
public enum State
{
    none,
    notInit,
    notSolved,
    solved
}
