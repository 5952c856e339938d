/*
 * Builds the dictionary screen. Start clones the hidden tag template once per dictionary head,
 * wires each clone's click to OnTagClick, fills the word list, and shows the gift marker and count
 * texts from GameData. ShowWords destroys the previous word clones and clones the word template
 * for each word of the current tag. OnTagClick moves the highlight to another tag and rebuilds the
 * words.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Dic_Panel : MonoBehaviour
{
	[SerializeField]
	protected Dic_Tags _tag;
	[SerializeField]
	protected Dic_Word _word;
	[SerializeField]
	protected GameObject _gift;
	[SerializeField]
	protected Text _textCount;
	[SerializeField]
	protected Text _textNextGift;
	private List<Dic_Tags> _tags = new List<Dic_Tags>();
	private List<Dic_Word> _words = new List<Dic_Word>();
	private void Start()
	{
		List<DictionaryItems> heads = GameData.Dic_GameDictionary._DictionaryAssets;
		for (int i = 0; i < heads.Count; i++)
		{
			// A per-iteration copy, so each listener captures its own tag index instead of the
			// loop's final value.
			int index = i;
			Dic_Tags tag = Object.Instantiate<Dic_Tags>(this._tag, this._tag.transform.parent);
			tag.gameObject.SetActive(true);
			tag.InitTag(heads[i]._Head, i == GameData.Dic_CurrentTagIndex, 0.5f);
			tag.GetComponent<Button>().onClick.AddListener(delegate
			{
				this.OnTagClick(index);
			});
			this._tags.Add(tag);
		}
		this.ShowWords();
		this._gift.SetActive(GameData.Dic_GiftReadyList.Count > 0);
		this._textCount.text = GameData.Dic_TotalSolvedWords + "/" + GameData.Dic_TotalWords;
		this._textNextGift.text = GameData.Dic_TotalSolvedWords + "/" + GameData.Dic_NextGiftCount;
	}
	public void OnTagClick(int index)
	{
		// The old tag is turned off before the new index is stored, so clicking the current tag
		// turns it off and then on again.
		this._tags[GameData.Dic_CurrentTagIndex].changeState(false);
		GameData.Dic_CurrentTagIndex = index;
		this._tags[index].changeState(true);
		this.ShowWords();
	}
	private void ShowWords()
	{
		// Clones from the last tag are removed before new ones are made, so switching tags never
		// stacks lists.
		foreach (Dic_Word item in this._words)
		{
			Object.Destroy(item.gameObject);
		}
		this._words.Clear();
		int solvedIndex = GameData.Dic_CurrentSolvedIndex;
		int newIndex = GameData.Dic_CurrentNewSolvedIndex;
		foreach (string word in GameData.Dic_GameDictionary._DictionaryAssets[GameData.Dic_CurrentTagIndex]._Words)
		{
			Dic_Word item = Object.Instantiate<Dic_Word>(this._word, this._word.transform.parent);
			item.gameObject.SetActive(true);
			// New is checked before Solved, so a word in both lists shows as New; an index of -1
			// skips that list.
			if (newIndex != -1 && GameData.Dic_GameDictionary._NewSolvedWordsAssets[newIndex]._Words.Contains(word))
			{
				item.SetWord(Dic_WordType.New, word);
			}
			else if (solvedIndex != -1 && GameData.Dic_GameDictionary._SolvedWordsAssets[solvedIndex]._Words.Contains(word))
			{
				item.SetWord(Dic_WordType.Solved, word);
			}
			else
			{
				item.SetWord(Dic_WordType.Lock, word);
			}
			this._words.Add(item);
		}
		// 看过的新单词不再是新的；全部看过后清空存档
		GameData.CleanNewSolvedWordOfCurrent();
		if (GameData.Dic_TotalNewSolvedWords == 0)
		{
			GameData.CleanNewSolvedWord();
		}
	}
	public void OnButtonClickClose()
	{
		Object.Destroy(base.gameObject);
	}
}
