/*
 * Styles one dictionary word by its type. Locked words show GameData.Dic_WordLock in the lock
 * colour instead of the word, and new words use the new colour and show every new tag. Any other
 * type uses the solved colour with the tags hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class Dic_Word : MonoBehaviour
{
	[SerializeField]
	protected Text _textWord;
	[SerializeField]
	protected GameObject[] _go_newTags;
	[SerializeField]
	protected Color _colorLock;
	[SerializeField]
	protected Color _colorNew;
	[SerializeField]
	protected Color _colorSolved;
	public void SetWord(Dic_WordType wordType, string word)
	{
		if (wordType != Dic_WordType.Lock)
		{
			if (wordType != Dic_WordType.New)
			{
				this._textWord.color = this._colorSolved;
			}
			else
			{
				this._textWord.color = this._colorNew;
			}
		}
		else
		{
			this._textWord.color = this._colorLock;
			word = GameData.Dic_WordLock;
		}
		this._textWord.text = word;
		for (int i = 0; i < this._go_newTags.Length; i++)
		{
			this._go_newTags[i].SetActive(wordType == Dic_WordType.New);
		}
	}
}
