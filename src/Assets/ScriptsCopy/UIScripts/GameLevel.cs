/*
 * A ScriptableObject holding one puzzle level: grid size X by Y, map rows, letters and valid
 * words, solve state, star and butterfly flags, plus index and word lists that start empty rather
 * than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevel : ScriptableObject
{
    public int X;
    public int Y;
    public List<string> Map = new List<string>();
    public string Word;
    public string ValidWords;
    public State State;
    public bool IsButterfly;
    public bool IsStar;
    public bool IsStarComplete;
    public List<int> WordStar = new List<int>();
    public List<int> WordMapStar = new List<int>();
    public List<int> MapHorizontalHeadIndex = new List<int>();
    public List<int> MapVerticalHeadIndex = new List<int>();
    public List<int> hintWordIndex = new List<int>();
    public List<string> ExtraWords = new List<string>();
}
