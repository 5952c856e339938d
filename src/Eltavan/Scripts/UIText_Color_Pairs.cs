/*
 * Paints every text in _texts with the colour at index, and does nothing when index is beyond
 * _colors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIText_Color_Pairs
{
	public Text[] _texts;
	public Color32[] _colors;

	public void RefreshColor(int index)
	{
		if (_colors.Length > index)
		{
			for (int i = 0, imax = _texts.Length; i < imax; i++)
			{
				_texts[i].color = _colors[index];
			}
		}
	}
}
