/*
 * Sets the Image's sprite from _sprites by index, ignoring a null image or an index past the
 * array; isReset also applies the sprite's native size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIImg_Spr_Pairs
{
	public Image _image;
	public Sprite[] _sprites;

	public void RefreshSpr(int index, bool isReset = false)
	{
		if (_image != null && _sprites.Length > index)
		{
			_image.sprite = _sprites[index];
			if (isReset)
			{
				_image.SetNativeSize();
			}
		}
	}
}
