/*
 * Supplies the words planted into scrolling lines and answers whether a dragged run is a word.
 * Init needs panel to be set; it builds the upper-cased list of dictionary words within the
 * setting's length range, plus a candidate list of those not in the persisted used set. GetOneWord
 * draws candidates at random without repeats, and Save persists the used set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 词库创建类 负责创建word和填充随机abc
/// </summary>
public class UIScrollWordCreator
{
    public UIScrollWordPanel panel;
    DictionaryAssets _dicAssets;
    private List<string> _allWords = new List<string>();
    private List<string> _nowSelectWords = new List<string>();
    /// <summary>
    /// Words already handed out; loaded by Init and persisted by Save.
    /// </summary>
    private HashSet<string> _usedWords = new HashSet<string>();

    private DictionaryAssets DicAssets
    {
        get
        {
            if(_dicAssets == null)
            {
                _dicAssets = Resources.Load<DictionaryAssets>("Dictionary/DictionaryAsset");
            }
            return _dicAssets;
        }
    }

    public void Init() 
    {
        _allWords.Clear();
        _nowSelectWords.Clear();
        _usedWords = ScrollWordDao.LoadUsedWords();
        foreach(var item in DicAssets._DictionaryAssets)
        {
            var words = item._Words;
            foreach(var word in words)
            {
                var wordLength = word.Length;
                if(wordLength <= panel.setting.maxWordLength && wordLength >= panel.setting.minWordLength)
                {
                    _allWords.Add(word.ToUpper());
                }
            }
        }
        _nowSelectWords.AddRange(_allWords.Where(word => !_usedWords.Contains(word)));
    }

    /// <summary>
    /// When all candidates are used, the full list is restored and the used set is cleared in
    /// memory and in storage. Returns an empty string only when no dictionary word fits the length
    /// range.
    /// </summary>
    public string GetOneWord()
    {
        if(_nowSelectWords.Count == 0)
        {
            Debug.Log("所有单词已用完");
            _nowSelectWords.AddRange(_allWords);
            _usedWords.Clear();
            ScrollWordDao.ClearUsedWords();
        }
        if(_nowSelectWords.Count > 0) 
        {
            var index = UnityEngine.Random.Range(0, _nowSelectWords.Count);
            var result = _nowSelectWords[index];
            _nowSelectWords.RemoveAt(index);
            _usedWords.Add(result);
            return result;
        }
        return string.Empty;
    }

    /// <summary>
    /// Entries are upper-cased, so only upper-case input can match.
    /// </summary>
    public bool ContainsWord(string word)
    {
        var wordLength = word.Length;
        if(wordLength <= panel.setting.maxWordLength && wordLength >= panel.setting.minWordLength)
        {
            return _allWords.Contains(word);
        }
        return false;
    }

    public void Save()
    {
        ScrollWordDao.SaveUsedWords(_usedWords);
    }

}
