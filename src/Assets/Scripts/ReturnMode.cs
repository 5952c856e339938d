/// <summary>
/// A two-valued choice, ChapterMode or LevelMode.
/// </summary>
public enum ReturnMode
{
	ChapterMode,
	LevelMode
}
