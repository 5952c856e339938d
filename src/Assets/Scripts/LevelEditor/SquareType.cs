/// <summary>
/// Cell kinds: empty, or a word cell, optionally with a star and a hint.
/// </summary>
public enum SquareType
{
    Empty,
    Word,
    Word_Star,
    Word_Star_Hint
}
