/// <summary>
/// How Dic_Panel marks a word: locked, newly solved or solved.
/// </summary>
public enum Dic_WordType
{
	Lock,
	New,
	Solved
}
