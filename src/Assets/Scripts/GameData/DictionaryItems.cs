/*
 * A serializable word group: a heading and its words.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryItems
{
    public string _Head;
    public List<string> _Words = new List<string>();
}
