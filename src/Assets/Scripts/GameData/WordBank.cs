/*
 * Asset holding a single list of valid word strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class WordBank : ScriptableObject
{
    public List<string> ValidWords;
}
