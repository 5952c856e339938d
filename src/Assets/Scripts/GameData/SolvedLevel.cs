/*
 * Asset recording one level position: chapter, section and level indices with their names.
 */
using UnityEngine;

public class SolvedLevel : ScriptableObject
{
    public int ChapterIndex;
    public string ChpaterName;
    public int SectionIndex;
    public string SectionName;
    public int LevelIndex;
    public string LevelName;
}
