public enum State
{
    none,
    notInit = none, // ChapterImage gives a locked section none and tests it as notInit
    notSolved,
    solved
}
