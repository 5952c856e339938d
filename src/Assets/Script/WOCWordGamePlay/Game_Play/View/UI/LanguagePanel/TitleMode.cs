/// <summary>
/// Four title kinds: none, then chapter, section and level.
/// </summary>
public enum TitleMode
{
    None,
    Chapter,
    Section,
    Level
}
