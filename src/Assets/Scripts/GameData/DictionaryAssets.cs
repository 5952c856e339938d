/*
 * Three lists of headed word groups: all entries, solved words and newly solved words; Dic_Panel
 * indexes each list separately.
 */
using System.Collections.Generic;
using UnityEngine;

public class DictionaryAssets : ScriptableObject
{
    public List<DictionaryItems> _DictionaryAssets = new List<DictionaryItems>();
    public List<DictionaryItems> _SolvedWordsAssets = new List<DictionaryItems>();
    public List<DictionaryItems> _NewSolvedWordsAssets = new List<DictionaryItems>();
}
