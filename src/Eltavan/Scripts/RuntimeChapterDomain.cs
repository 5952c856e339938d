/*
 * Runtime grouping of levels: a chapter holds named sections, and each section holds its ordered
 * levels; both lists start empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuntimeChapterDomain
{
    public Chapter chapter;
    public List<RuntimeSectionDomain> sections = new List<RuntimeSectionDomain>();
}

public class RuntimeSectionDomain {
    public string sectionName;
    public List<GameLevel> lvs = new List<GameLevel>();
}
